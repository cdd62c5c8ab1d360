// Stand-in for the web page of a VK app and VK's JavaScript API, not their code. Open() makes it the
// page around the web player: it takes Application.ExternalCall (the "VKCore.*" calls of
// VK.Core.JSCore) and ExternalEval (scripts that call VK.callMethod or VK.showMerchantPaymentBox),
// and answers by SendMessage, on the next frame, from the small table of users and friends it holds.
// The order box takes no payment unless a test sets `order` to Success.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace WebPage
{
    public class VkPage
    {
        public class User
        {
            public string id, firstName, lastName, sex, bdate, photo, nickname;
            public readonly List<string> friends = new List<string>();
        }

        public enum OrderOutcome { Cancel, Fail, Success }

        public readonly Dictionary<string, User> users = new Dictionary<string, User>();
        /// The user who opened the app.
        public string viewerId;
        public string apiId = "1";
        public string apiSecret = "app-secret";
        public string apiUrl = "https://api.vk.com/api.php";
        /// What the user does in the order box; only a test sets it to Success.
        public OrderOutcome order = OrderOutcome.Cancel;

        // What the page saw, for a host or a test to read.
        public readonly List<string> calls = new List<string>();
        public readonly List<string> orders = new List<string>();
        public int width = 827, height = 735;

        readonly Dictionary<string, List<KeyValuePair<string, string>>> subscribers = new Dictionary<string, List<KeyValuePair<string, string>>>();
        readonly string secret = Guid.NewGuid().ToString("N").Substring(0, 10);
        readonly string sid = Guid.NewGuid().ToString("N");
        int orderCount;

        public User Add(string id, string firstName, string lastName, string sex, string bdate, string photo, params string[] friends)
        {
            var user = new User { id = id, firstName = firstName, lastName = lastName, sex = sex, bdate = bdate, photo = photo };
            user.friends.AddRange(friends);
            users[id] = user;
            return user;
        }

        /// VK's check key for the viewer: md5(api_id + "_" + viewer_id + "_" + api_secret).
        public string AuthKey
        {
            get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(apiId + "_" + viewerId + "_" + apiSecret))).ToLowerInvariant(); }
        }

        public void Open() { Player.page = Receive; }

        void Receive(string function, object[] args)
        {
            string[] a = args.Select(x => x == null ? "" : x.ToString()).ToArray();
            switch (function)
            {
                case "VKCore.init": UnityMessages.Send(a[0], a[1], ""); break;
                case "VKCore.getParams": GetParams(a[0], a[1]); break;
                case "VKCore.api": UnityMessages.Send(a[0], a[3], Api(a[1], a[2])); break;
                case "VKCore.callMethod": CallMethod(a[0], a.Length > 1 ? a[1] : ""); break;
                case "VKCore.addCallback": Subscribers(a[1]).Add(new KeyValuePair<string, string>(a[0], a[2])); break;
                case "VKCore.removeCallback": Subscribers(a[1]).RemoveAll(s => s.Key == a[0] && s.Value == a[2]); break;
                case "eval": Eval(a[0]); break;
                default: Debug.LogWarning("VK page: no function " + function); break;
            }
        }

        void GetParams(string gameObject, string callback)
        {
            var values = new Dictionary<string, string>
            {
                { "viewer_id", viewerId }, { "auth_key", AuthKey }, { "api_url", apiUrl }, { "api_id", apiId },
                { "viewer_url", "https://vk.com/id" + viewerId }, { "secret", secret }, { "sid", sid },
            };
            foreach (var pair in values) UnityMessages.Send(gameObject, callback, pair.Key + "=" + pair.Value);
        }

        /// The API's answer as the page hands it to Unity: the response object turned into XML.
        string Api(string method, string parameters)
        {
            Dictionary<string, string> p = (parameters ?? "").Split(';').Where(s => s.Contains('='))
                .ToDictionary(s => s.Substring(0, s.IndexOf('=')), s => s.Substring(s.IndexOf('=') + 1));
            string Param(string key) { return p.TryGetValue(key, out string v) ? v : ""; }
            switch (method)
            {
                case "friends.get":
                {
                    string uid = Param("uid") != "" ? Param("uid") : viewerId;
                    List<string> ids = users.TryGetValue(uid, out User u) ? u.friends : new List<string>();
                    return ToXml("response", ids.Select((id, i) => new KeyValuePair<string, string>(i.ToString(), id)), null);
                }
                case "getProfiles":
                case "users.get":
                {
                    string[] fields = Param("fields").Split(',', StringSplitOptions.RemoveEmptyEntries);
                    string uidList = Param("uids") != "" ? Param("uids") : viewerId;
                    var profiles = new List<string>();
                    foreach (string id in uidList.Split(','))
                    {
                        if (!users.TryGetValue(id.Trim(), out User u)) continue;
                        var attrs = new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("uid", u.id),
                            new KeyValuePair<string, string>("first_name", Escape(u.firstName)),
                            new KeyValuePair<string, string>("last_name", Escape(u.lastName)),
                        };
                        foreach (string f in fields)
                        {
                            // Of the requested fields only sex, bdate, photo and nickname are
                            // filled; any other field that VK knows is left out of the profile.
                            string v = f == "sex" ? u.sex : f == "bdate" ? u.bdate : f == "photo" ? u.photo : f == "nickname" ? u.nickname : null;
                            if (v != null && f != "first_name" && f != "last_name" && f != "uid")
                                attrs.Add(new KeyValuePair<string, string>(f, f == "sex" ? v : Escape(v)));
                        }
                        profiles.Add(ToXml(profiles.Count.ToString(), attrs, null));
                    }
                    return ToXml("response", Enumerable.Empty<KeyValuePair<string, string>>(), profiles);
                }
                default:
                    // Only friends.get, getProfiles and users.get are answered here; any other
                    // method, which the real VK API would serve, gets error 3 (unknown method).
                    return ToXml("error", new[]
                    {
                        new KeyValuePair<string, string>("error_code", "3"),
                        new KeyValuePair<string, string>("error_msg", Escape("Unknown method passed")),
                    }, null);
            }
        }

        /// The form of JSCore.ObjToXml's toXml: attributes, then nested elements one a line.
        static string ToXml(string tag, IEnumerable<KeyValuePair<string, string>> attributes, List<string> nested)
        {
            string attrs = string.Concat(attributes.Select(kv => " " + kv.Key + "=\"" + kv.Value + "\""));
            string inner = nested == null ? "" : string.Join("\r\n", nested);
            return "<" + tag + attrs + (inner != "" ? ">" + inner + "\r\n" + "</" + tag + ">" : "/>");
        }

        static string Escape(string s)
        {
            return (s ?? "").Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }

        /// <summary>
        /// Only records the call, and resizeWindow with two whole numbers also changes width and
        /// height; no box opens on the page, unlike VK, where methods such as showInviteBox open
        /// one.
        /// </summary>
        void CallMethod(string method, string parameters)
        {
            calls.Add(method + (parameters == "" ? "" : " " + parameters));
            string[] p = parameters.Split(',');
            if (method == "resizeWindow" && p.Length == 2 && int.TryParse(p[0], out int w) && int.TryParse(p[1], out int h))
            {
                width = w;
                height = h;
            }
        }

        /// <summary>
        /// Only two script forms are understood, a showOrderBox call and a VKSMPB call; a browser
        /// would run any other script, which here is only logged.
        /// </summary>
        void Eval(string script)
        {
            Match order = Regex.Match(script, @"VK\.callMethod\(\s*'showOrderBox'");
            if (order.Success)
            {
                Match item = Regex.Match(script, @"item\s*:\s*'([^']*)'");
                OrderBox(item.Success ? item.Groups[1].Value : "");
                return;
            }
            Match merchant = Regex.Match(script, @"VKSMPB\('((?:[^'\\]|\\.)*)'\)");
            if (merchant.Success)
            {
                // The merchant box is only recorded: no box opens and no event is fired.
                calls.Add("showMerchantPaymentBox " + Regex.Unescape(merchant.Groups[1].Value));
                return;
            }
            Debug.LogWarning("VK page: script not understood: " + script);
        }

        /// The order box opens, the user does what `order` says, the box closes and the app window gets the focus back.
        void OrderBox(string item)
        {
            calls.Add("showOrderBox " + item);
            orders.Add(item);
            OrderOutcome outcome = order;
            Player.FromOutside(() =>
            {
                switch (outcome)
                {
                    // Order ids count 1, 2, 3 for each page, and a failure always gives error code
                    // 1, in place of the ids and codes VK sends.
                    case OrderOutcome.Success: Fire("onOrderSuccess", (++orderCount).ToString()); break;
                    case OrderOutcome.Fail: Fire("onOrderFail", "1"); break;
                    default: Fire("onOrderCancel", ""); break;
                }
                Fire("onWindowFocus", "");
            });
        }

        List<KeyValuePair<string, string>> Subscribers(string eventName)
        {
            if (!subscribers.TryGetValue(eventName, out var list)) subscribers[eventName] = list = new List<KeyValuePair<string, string>>();
            return list;
        }

        /// Calls the event's subscribers now (this runs between frames already).
        void Fire(string eventName, string data)
        {
            foreach (var s in Subscribers(eventName).ToList())
            {
                GameObject go = GameObject.Find(s.Key);
                if (go == null) Debug.LogError("SendMessage: object " + s.Key + " not found!");
                else go.SendMessage(s.Value, data);
            }
        }
    }
}
