// Stand-in for the web page of a Facebook canvas app and Facebook's JavaScript SDK, not their code.
// Open() makes it the page around the web player: it takes the scripts that the game hands to
// Application.ExternalEval (FB.init, FB.getLoginStatus/FB.login, FB.api on the Graph paths, FB.ui
// dialogs, console.log), answers the Graph calls from the small table of users and friends it
// holds, and sends the script's answer to the object and method the script names, on the next
// frame. The pay dialog takes no payment unless a test sets `pay` to Settled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace WebPage
{
    public class FacebookPage
    {
        /// A Graph user; a field left null is undefined in the script, as in JavaScript.
        public class User
        {
            public string id, name, first_name, last_name, link, username, gender, email, timezone, locale, verified, updated_time, picture;
            public readonly List<string> friends = new List<string>();
        }

        public enum PayOutcome { Canceled, Error, Settled }

        public readonly Dictionary<string, User> users = new Dictionary<string, User>();
        /// The user in front of the page.
        public string me;
        /// Whether the user accepts the login dialog.
        public bool acceptsLogin = true;
        /// What the user does in the pay dialog; only a test sets it to Settled.
        public PayOutcome pay = PayOutcome.Canceled;
        /// Whom the user picks in the request dialog; none cancels it.
        public readonly List<string> requestTo = new List<string>();

        // What the page saw, for a host or a test to read.
        public string appId;
        public bool loggedIn;
        public readonly List<string> console = new List<string>();
        public readonly List<string> posts = new List<string>();
        int orders, requests;

        public User Add(string id, string firstName, string lastName, string gender, string picture, params string[] friends)
        {
            var user = new User
            {
                id = id, name = firstName + " " + lastName, first_name = firstName, last_name = lastName, gender = gender,
                username = (firstName + "." + lastName).ToLowerInvariant(), locale = "en_US", timezone = "0", verified = "true",
                updated_time = "2012-01-01T00:00:00+0000", picture = picture,
            };
            user.link = "https://www.facebook.com/" + user.username;
            user.email = user.username + "@example.com";
            user.friends.AddRange(friends);
            users[id] = user;
            return user;
        }

        public void Open() { Player.page = Receive; }

        void Receive(string function, object[] args)
        {
            if (function == "eval") Eval(args[0] as string ?? "");
            else Debug.LogWarning("Facebook page: no function " + function);
        }

        static string Undef(string s) { return s ?? "undefined"; }

        void Eval(string script)
        {
            foreach (Match log in Regex.Matches(script, @"console\.log\('((?:[^'\\]|\\.)*)'\)"))
                console.Add(Regex.Unescape(log.Groups[1].Value));

            Match target = Regex.Match(script, @"SendMessage\(\s*'([^']*)'\s*,(?:\s|//[^\n]*)*'([^']*)'");
            if (!target.Success) return;
            string obj = target.Groups[1].Value, method = target.Groups[2].Value;
            void Answer(string text) { UnityMessages.Send(obj, method, text); }

            if (script.Contains("FB.init("))
            {
                appId = Regex.Match(script, @"appId\s*:\s*'([^']*)'").Groups[1].Value;
                Answer("");
                return;
            }
            if (script.Contains("FB.getLoginStatus("))
            {
                if (!loggedIn) loggedIn = acceptsLogin;
                Answer(loggedIn ? "True" : "False");
                return;
            }
            Match ui = Regex.Match(script, @"FB\.ui\(\{\s*method\s*:\s*'([^']*)'");
            if (ui.Success)
            {
                Dialog(ui.Groups[1].Value, script, Answer);
                return;
            }
            Match api = Regex.Match(script, @"FB\.api\('([^']*)'");
            if (api.Success) Graph(api.Groups[1].Value, script, Answer);
        }

        void Dialog(string method, string script, Action<string> answer)
        {
            if (method == "pay")
            {
                string item = Regex.Match(script, @"order_info\s*:\s*'([^']*)'").Groups[1].Value;
                switch (pay)
                {
                    case PayOutcome.Settled: answer("settled:" + (++orders) + ":itemId:" + item); break;
                    case PayOutcome.Error: answer("error:1383010"); break;
                    default: answer("canceled"); break;
                }
            }
            else if (method == "apprequests")
            {
                answer(requestTo.Count == 0 ? "cancel" : (++requests) + "," + string.Concat(requestTo.Select(id => id + ",")));
            }
        }

        /// Answers a Graph path as the script that asked would hand it on.
        void Graph(string path, string script, Action<string> answer)
        {
            string pathOnly = path.Split('?')[0];
            string[] parts = pathOnly.Trim('/').Split('/');
            string id = parts[0] == "me" ? me : parts[0];
            User user = loggedIn && id != null && users.TryGetValue(id, out User u) ? u : null;

            if (parts.Length == 2 && parts[1] == "feed")
            {
                if (!loggedIn) { answer("error:[object Object]"); return; }
                string message = Regex.Match(script, @"message\s*:\s*'((?:[^'\\]|\\.)*)'").Groups[1].Value;
                posts.Add(message);
                answer("postId:" + me + "_" + posts.Count);
            }
            else if (parts.Length == 2 && parts[1] == "friends")
            {
                // Without a user the script fails on the missing data and answers nothing.
                if (user == null) return;
                answer(string.Concat(user.friends.Where(users.ContainsKey).Select(f => f + "," + users[f].name + ";")));
            }
            else if (parts.Length == 2 && parts[1] == "picture")
            {
                // The script sends the URL, or the error, once for each place it does so.
                if (user != null && user.picture != null)
                    for (int i = Math.Max(1, Count(script, "['data']['url']")); i > 0; i--) answer(user.picture);
                else
                    for (int i = Count(script, "error['message']"); i > 0; i--) answer("code:100;type:GraphMethodException;messageUnsupported get request.");
            }
            else if (parts.Length == 1)
            {
                User v = user ?? new User();
                // Each script sends the fields it names, undefined where the user has none.
                string[] fields = Regex.Matches(script, @"\b(?:me|user)\.(\w+)").Select(m => m.Groups[1].Value).ToArray();
                answer(string.Join(";", fields.Select(f => Undef(Field(v, f)))));
            }
        }

        static string Field(User u, string name)
        {
            var f = typeof(User).GetField(name);
            return f == null || f.FieldType != typeof(string) ? null : (string)f.GetValue(u);
        }

        static int Count(string s, string part)
        {
            int n = 0;
            for (int i = s.IndexOf(part, StringComparison.Ordinal); i >= 0; i = s.IndexOf(part, i + part.Length, StringComparison.Ordinal)) n++;
            return n;
        }
    }
}
