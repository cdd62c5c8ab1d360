/*
 * Builds JavaScript snippets for the page's FB SDK and turns the single string each snippet sends
 * back into typed callbacks. Every GraphCall subclass keeps a template with placeholder words.
 * GetScript copies the template into a StringBuilder and replaces those words with field values
 * and with the game object name and method that the reply's SendMessage targets. The caller
 * evaluates the returned script and, when the page answers, passes the answer to DataAquired.
 * DataAquired splits it on the separators its template used and invokes the matching Action
 * fields. FeedPost.EscapeJs is shared by templates that put user text inside single-quoted JS
 * literals.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Facebook;

using UnityEngine;

namespace Facebook
{
    /// <summary>
    /// Contract for one round trip to the page: GetScript produces the code to run and DataAquired
    /// receives its one reply string. An instance keeps no link to whoever runs the script, so the
    /// caller must route the reply back to the same instance.
    /// </summary>
    public abstract class GraphCall
    {
        /// <summary>
        /// Placeholder texts present in every template where the SendMessage target goes; replacing
        /// them wires the JS reply to a Unity object and method.
        /// </summary>
        protected const string JSKey_gameObjectName      = @"GAME_OBJECT_NAME";
        protected const string JSKey_gameObjectCallback  = @"GAME_OBJECT_CALLBACK";

        /// <summary>
        /// Returns the filled template; gameObjectName and gameObjectCallback become the object and
        /// method that receive the reply.
        /// </summary>
        public abstract string GetScript(string gameObjectName, string gameObjectCallback);
        /// <summary>
        /// Receives the raw reply string and decodes it into this subclass's callbacks.
        /// </summary>
        public abstract void DataAquired(string data);
    }

    /// <summary>
    /// Produces the FB.init call; its reply is an empty string sent once init has run.
    /// </summary>
    public class InitGraph : GraphCall
    {
        const string JSKey_appId = "APPLICATION_ID";
        const string JSKey_checkLoginStatus = "CHECK_LOGIN_STATUS";
        const string JSKey_enableCookies = "ENABLE_COOKIES";
        const string JSKey_enableOAuth = "ENABLE_OAUTH";
        const string JSKey_parseXFBML = "PARSE_XFBML";

        /// <summary>
        /// The bool settings are inserted unquoted, so they must arrive as the JS literals true or
        /// false.
        /// </summary>
        const string JavaScript = 
            @"
                FB.init({
                            appId  : 'APPLICATION_ID',  // application Id
                            status : CHECK_LOGIN_STATUS,// check login status
                            cookie : ENABLE_COOKIES,    // enable cookies to allow the server to access the session
                            oauth  : ENABLE_OAUTH,      // enable OAuth 2.0
                            xfbml  : PARSE_XFBML        // dont parse XFBML
                        });

                u.getUnity().SendMessage('GAME_OBJECT_NAME', 'GAME_OBJECT_CALLBACK', '');
            ";

        public string ApplicationId;
        public bool CheckLoginStatus = true;
        public bool EnableCookies = true;
        public bool EnableOAuth = true;
        public bool ParseXFBML;

        public Action OnGraphInit;

        public override string GetScript(string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_appId, ApplicationId);
            // bool.ToString gives True or False, and lower-casing turns it into a JS literal; for
            // example, CheckLoginStatus set to true yields status : true.
            script.Replace(JSKey_checkLoginStatus, CheckLoginStatus.ToString().ToLower());
            script.Replace(JSKey_enableCookies, EnableCookies.ToString().ToLower());
            script.Replace(JSKey_enableOAuth, EnableOAuth.ToString().ToLower());
            script.Replace(JSKey_parseXFBML, ParseXFBML.ToString().ToLower());
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            return script.ToString();
        }

        /// <summary>
        /// The init reply carries no data, so there is nothing to decode.
        /// </summary>
        public override void DataAquired(string data)
        {
        }
    }

    /// <summary>
    /// Reads the login status and opens the login dialog when there is no auth response; the reply
    /// is True or False.
    /// </summary>
    public class CheckLogin : GraphCall
    {
        const string JavaScript = @"
                function reportStatusToUnity(status)
                {
                    u.getUnity().SendMessage('GAME_OBJECT_NAME',     //Game object name, make sure this exists!
											 'GAME_OBJECT_CALLBACK', //Method to call
											 status);                //Our serialized facebook data
                }

                // Get the current login status.
		        FB.getLoginStatus(function(loginStatusResponse)
		        {
			        if(!loginStatusResponse.authResponse) //Not logged in, log him in
				        FB.login(function(response)
                        {
                            if(response.authResponse)
                                reportStatusToUnity('True');
                            else
                                reportStatusToUnity('False');
                        });
                    else
                        reportStatusToUnity('True');
		        });
            ";

        /// <summary>
        /// Called on a True reply; OnLoginFail is called for every other reply.
        /// </summary>
        public Action OnLoginSuccess;
        public Action OnLoginFail;

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            return script.ToString();
        }

        public override void DataAquired (string data)
        {
            bool loginstatus;
            // bool.TryParse ignores case, so True parses. Anything unparsable, such as an empty
            // string, counts as a failure and goes to OnLoginFail.
            if (bool.TryParse(data, out loginstatus) && loginstatus)
            {
                if (OnLoginSuccess != null)
                    OnLoginSuccess();
            }
            else if (OnLoginFail != null)
                OnLoginFail();
        }
    }

    /// <summary>
    /// Requested picture dimensions in pixels; the fields are unsigned, so they cannot be negative.
    /// </summary>
    public struct PictureSize
    {
        public uint Width;
        public uint Height;

        static public PictureSize Square(uint size)
        {
            return new PictureSize() 
                   { 
                        Height= size,
                        Width = size
                   };
        }

        /// <summary>
        /// Default square of 50 by 50.
        /// </summary>
        static public PictureSize Square()
        {
            return new PictureSize()
                   { 
                        Width=50,
                        Height=50
                   };
        }
    }

    /// <summary>
    /// Requests a picture at an explicit width and height; the script reads the URL from data.url
    /// of the response and sends only that URL back.
    /// </summary>
    public class GetPictureWithSize : GraphCall
    {
        const string JSKey_id = "ID";
        const string JSKey_height = "PIC_HEIGHT";
        const string JSKey_width  = "PIC_WIDTH";

        const string JavaScript = @"
                FB.api('/ID/picture?width=PIC_WIDTH&height=PIC_HEIGHT&redirect=false', function(response)
                {
                    u.getUnity().SendMessage('GAME_OBJECT_NAME',
											 'GAME_OBJECT_CALLBACK',
											 response['data']['url']);
                });

            ";

        public string Id;
        /// <summary>
        /// Left unset, both sides are 0.
        /// </summary>
        public PictureSize Size;
        public Action<string> OnGetPictureUrl;
        
        public override string GetScript(string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            // uint.ToString gives plain digits; for example, Square() yields width=50&height=50 in
            // the query.
            script.Replace(JSKey_height, Size.Height.ToString());
            script.Replace(JSKey_width,  Size.Width.ToString());
            script.Replace(JSKey_id, Id);

            return script.ToString();
        }

        public override void DataAquired(string data)
        {
            // An empty reply is dropped without any callback.
            if(!string.IsNullOrEmpty(data) && OnGetPictureUrl != null)
                OnGetPictureUrl(data);
        }
    }

    /// <summary>
    /// Requests a picture by named type and encodes failures in the reply. An API error becomes a
    /// code:...;type:... string, an unrecognised response becomes code:-1;type:unknown..., and no
    /// response at all becomes noResponse.
    /// </summary>
    public class GetPictureWithType : GraphCall
    {
        const string JSKey_id = "USERID";
        const string JSKey_type = "PICTYPE";

        const string JavaScript = @"
                FB.api('/USERID/picture?type=PICTYPE', function(response)
                {
                    var unitySendMessage = function(message)
                    {
                        u.getUnity().SendMessage('GAME_OBJECT_NAME',
						    					 'GAME_OBJECT_CALLBACK',
							    				 message);
                    };
                    if(response)
                    {
                        if(response['data'])
                        {
                            unitySendMessage(response['data']['url']);
                        } else if(response['error']) {
                            var error = response['error'];
                            var fbdata = 'code:'   + error['code'] + ';' + 
                                         'type:'   + error['type'] + ';' + 
                                         'message' + error['message'];
                            unitySendMessage(fbdata);
                        } else {
                            var fbdata = 'code:-1;type:unknown;message:Unknown error';
                            unitySendMessage(fbdata);
                        }
                    } else {
                        unitySendMessage('noResponse');
                    }
                });
            ";

        /// <summary>
        /// Defaults to the current user.
        /// </summary>
        public string Id = "me";

        /// <summary>
        /// Its enum name, lower-cased, becomes the type query value.
        /// </summary>
        public PictureType Type;

        public Action<string> OnGetPictureUrl;
        public Action<string> OnFailed;
        
        public override string GetScript(string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            script.Replace(JSKey_id, Id);
            script.Replace(JSKey_type, Type.ToString().ToLower());

            return script.ToString();
        }

        public override void DataAquired(string data)
        {
            // Failure is decided by the reply text alone. An empty reply, noResponse, failed, or
            // anything starting with code: goes to OnFailed with the raw text, and every other
            // reply is treated as the URL. For example, code:-1;type:unknown... fails.
            if(string.IsNullOrEmpty(data) || data == "noResponse" || data == "failed" || data.StartsWith("code:", StringComparison.Ordinal))
            {
                if(OnFailed != null)
                    OnFailed(data);
            }
            else if(OnGetPictureUrl != null)
                OnGetPictureUrl(data);
        }
        
        public override string ToString()
        {
            // Argument {1} is the lower-cased type and {0} the id, so the type is printed before
            // the id.
            return string.Format("GetPictureWithType {1} for id [{0}]", Id, Type.ToString().ToLower());
        }
    }

    /// <summary>
    /// Id and name of one entry from the friend list reply.
    /// </summary>
    public class Friend
    {
        const string format = "Friend Id: {0}, Name: {1}";
        public string Id;
        public string Name;

        public override string ToString()
        {
            return string.Format(format, Id, Name);
        }
    }

    /// <summary>
    /// Opens the apprequests dialog. The reply is cancel, or the request id followed by each
    /// recipient id, each of them followed by a comma.
    /// </summary>
    public class MultiFriendSelectorDialog : GraphCall
    {
        const string JSKey_title = "MFSD_TITLE";
        const string JSKey_message = "MFSD_MESSAGE";
        const string JSVal_cancel  = "cancel";

        const string JavaScript = @"
                // Your java code here
                FB.ui({
                        method  : 'apprequests',
                        message : 'MFSD_MESSAGE',
                        title   : 'MFSD_TITLE'
                      }, function(resp)
                            {
                                var unityResult = '';
                                if(!resp)
                                    unityResult = 'cancel';
                                else {
                                    unityResult = resp.request + ',';
                                    for(var index = 0; index < resp.to.length; index++)
                                        unityResult += resp.to[index] + ',';
                                }
                                console.log(resp);    

                                u.getUnity().SendMessage('GAME_OBJECT_NAME',
											             'GAME_OBJECT_CALLBACK',
											             unityResult);
                            });
            ";

        public string Title;
        public string Message;

        public Action<Request> OnRequestSend;
        public Action OnCancel;

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            // Title and message sit inside single-quoted literals, so they are escaped first.
            script.Replace(JSKey_title, FeedPost.EscapeJs(Title));
            script.Replace(JSKey_message, FeedPost.EscapeJs(Message));

            return script.ToString();
        }

        public override void DataAquired (string data)
        {
            // An exact cancel reply calls OnCancel; when OnCancel is null, that reply is dropped
            // rather than parsed.
            if (JSVal_cancel.Equals(data))
            {
                if (OnCancel != null)
                    OnCancel();
            }
            else if(OnRequestSend != null)
            {
                // Example: 123,45,67, splits into 123, 45, 67 and an empty last part. 123 becomes
                // the Id, and the loop from index 1 keeps 45 and 67 but skips the empty part left
                // by the trailing comma.
                string[] split = data.Split(',');
                Request r = new Request();
                r.Id = split[0];
                r.Recipients = new List<string>();
                for(int index = 1, indexEnd = split.Length; index < indexEnd; index++)
                    if (split[index].Length > 0)
                        r.Recipients.Add(split[index]);
                OnRequestSend(r);
            }
        }
    }

    /// <summary>
    /// Id of a sent app request and the ids of its recipients.
    /// </summary>
    public class Request
    {
        public string Id;
        public List<string> Recipients;
    }

    /// <summary>
    /// Fetches a user by id. The reply joins nine fields with semicolons in a fixed order, and
    /// DataAquired reads them by position.
    /// </summary>
    public class GetUser : GraphCall
    {
        const string JSKey_id = "ID";

        const string JavaScript = @"
                FB.api('/ID', function(user)
                {
                    var fbdata =    user.id + ';' + 
                                    user.name + ';' + 
                                    user.first_name + ';' + 
                                    user.last_name + ';' +
                                    user.link + ';' + 
                                    user.username + ';' + 
                                    user.gender + ';' + 
                                    user.locale + ';' +
                                    user.updated_time;

                    u.getUnity().SendMessage('GAME_OBJECT_NAME',
											 'GAME_OBJECT_CALLBACK',
											 fbdata); 
                });
            ";

        public string Id;

        public Action<User> OnGetUser;

        public override string GetScript(string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            script.Replace(JSKey_id, Id);

            return script.ToString();
        }

        public override void DataAquired(string data)
        {
            if(OnGetUser != null)
            {
                // Positions 0 to 8 must match the template's field order. A field the API leaves
                // out arrives as the text undefined, because JS string concatenation produces it.
                string[] spl = data.Split(';');
                User me = new User()
                          {
                                Id = spl[0],
                                Name = spl[1],
                                FirstName = spl[2],
                                LastName = spl[3],
                                Link = spl[4],
                                Username = spl[5],
                                Gender = spl[6],
                                Locale = spl[7],
                                UpdatedTime = spl[8]
                          };
                // The user's ToString text is escaped so quotes or line breaks cannot end the
                // single-quoted console.log literal early. Backslashes are escaped first so the
                // later escapes are not doubled.
                string log = ("" + me).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
                Application.ExternalEval(@"console.log('" + log + @"');");
                OnGetUser(me);
            }
        }
    }

    /// <summary>
    /// Fetches /me; the reply holds twelve semicolon-joined fields in the order given in the
    /// template's comment.
    /// </summary>
    public class GetMyUser : GraphCall
    {
        const string JSKey_ = "";

        const string JavaScript = @"
                FB.api('/me', function(me)  //Do a graph request to /me
					{
                        // Format result as following:
                        // Id;name;first_name;last_name;link;username;gender;email;timezone;locale;verified;updated_time
						var fbdata =    me.id           + ';' +
                                        me.name         + ';' +
                                        me.first_name   + ';' + 
                                        me.last_name    + ';' +
                                        me.link         + ';' + 
                                        me.username     + ';' +
                                        me.gender       + ';' +
                                        me.email        + ';' + 
                                        me.timezone     + ';' +
                                        me.locale       + ';' + 
                                        me.verified     + ';' +
                                        me.updated_time; 

						u.getUnity().SendMessage('GAME_OBJECT_NAME',    //Game object name, make sure this exists!
											     'GAME_OBJECT_CALLBACK',//Method to call
											     fbdata);               //Our serialized facebook data
					});
            ";

        public Action<MyUser> OnGetMyUser;

        public override string GetScript(string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);

            return script.ToString();
        }

        public override void DataAquired(string data)
        {
            if(OnGetMyUser != null)
            {
                string[] spl = data.Split(';');
                // Verified is true only when position 10 reads true, ignoring case. JS writes a
                // boolean as true or false and a missing value as undefined, and undefined gives
                // false.
                MyUser me = new MyUser()
                            {
                                Id = spl[0],
                                Name = spl[1],
                                FirstName = spl[2],
                                LastName = spl[3],
                                Link = spl[4],
                                Username = spl[5],
                                Gender = spl[6],
                                Email = spl[7],
                                Timezone = spl[8],
                                Locale = spl[9],
                                Verified = string.Equals(spl[10], "true", StringComparison.OrdinalIgnoreCase),
                                UpdatedTime = spl[11]
                            };
                
                OnGetMyUser(me);
            }
        }
    }

    /// <summary>
    /// Fetches /me/friends and encodes each friend as id,name followed by a semicolon.
    /// </summary>
    public class GetMyFriends : GraphCall
    {
        const string JavaScript = @"
                FB.api('/me/friends', function(friends)  //Do a graph request to /me/friends
					{
                        var fbdata = '';

						for(var i = 0; i < friends.data.length; i++) //Loop over all my friends
                            fbdata += friends.data[i].id + ',' + friends.data[i].name + ';';

						u.getUnity().SendMessage('GAME_OBJECT_NAME',     //Game object name, make sure this exists!
											     'GAME_OBJECT_CALLBACK', //Method to call
											     fbdata);                //Our serialized facebook data
					});
            ";

        public Action<List<Friend>> OnGetMyFriends;

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);

            return script.ToString();
        }

        public override void DataAquired (string data)
        {
            if(OnGetMyFriends != null)
            {
                // Example: 1,Ann;2,Bob; splits into 1,Ann, 2,Bob and an empty last part. The empty
                // part yields a single piece and is skipped, leaving two friends. An empty reply
                // gives an empty list.
                string[] split = data.Split(';');
                // Capacity is the part count, an upper bound on the number of friends kept.
                List<Friend> list = new List<Friend>(split.Length); 
                for(int i = 0, iEnd = split.Length; i < iEnd; i++)
                {
                    string[] spl = split[i].Split(',');
                    // Parts without a comma, such as the trailing empty one, are skipped.
                    if(spl.Length > 1)
                        list.Add(new Friend(){ Id = spl[0], Name = spl[1]});
                }
                OnGetMyFriends(list);
            }
        }
    }

    /// <summary>
    /// Posts to /me/feed; the reply is noResponse, postId: followed by the id, or error: followed
    /// by the message.
    /// </summary>
    public class FeedPost : GraphCall
    {
        const string JSKey_name = "FEED_NAME";
        const string JSKey_caption = "FEED_CAPTION";
        const string JSKey_link = "FEED_LINK";
        const string JSKey_description = "FEED_DESCRIPTION";
        const string JSKey_message = "MESSAGE_TEXT";
        const string JSKey_pictureLink = "PICTURE_LINK";        
        const string JSVal_noResponse = "noResponse";
        const string JSVal_error = "error";
        const string JSVal_postId = "postId";

        const string JavaScript = @"
                console.log('FeedPost');
                console.log('PICTURE_LINK');

                var fbpost = 
                {
                    name    : 'FEED_NAME',
                    caption : 'FEED_CAPTION',
                    message : 'MESSAGE_TEXT',
                    picture : 'PICTURE_LINK',
                    link    : 'FEED_LINK',
                    description : 'FEED_DESCRIPTION'
                };
                
                FB.api('/me/feed', 'post', fbpost, function(response)
                    {
                        var unityAnswer;
                        if(!response) {
                            unityAnswer = 'noResponse';
                        } else if(response.id) {
                            unityAnswer = 'postId:' + response.id;
                        } else if(response.error) {
                            unityAnswer = 'error:' + response.error.message;
                        } else {
                            unityAnswer = 'error:Unknown error';
                        }

                        u.getUnity().SendMessage('GAME_OBJECT_NAME',
											     'GAME_OBJECT_CALLBACK',
											     unityAnswer);
                    });
            ";

        public string Name;
        public string Caption;
        public string Description;
        public string Link;
        public string Text;
        public string PictureLink;

        public Action<string> OnSuccess;
        public Action<string> OnFail;

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            // Each field lands in a single-quoted literal, so it passes through EscapeJs. A null
            // field stays null, and StringBuilder.Replace with null removes the placeholder,
            // leaving an empty literal.
            script.Replace(JSKey_name, EscapeJs(Name));
            script.Replace(JSKey_caption, EscapeJs(Caption));
            script.Replace(JSKey_message, EscapeJs(Text));
            script.Replace(JSKey_pictureLink, EscapeJs(PictureLink));
            script.Replace(JSKey_link, EscapeJs(Link));
            script.Replace(JSKey_description, EscapeJs(Description));
            return script.ToString();
        }

        /// <summary>
        /// Escapes backslash first, then the quote, CR and LF, so the value can sit inside a
        /// single-quoted JS string; for example, it's becomes it\'s. Null is returned as null.
        /// </summary>
        internal static string EscapeJs(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public override void DataAquired (string data)
        {
            // noResponse goes to OnFail. When OnFail is null, noResponse falls through to the
            // split below and matches neither prefix, so nothing is called.
            if(JSVal_noResponse.Equals(data) && OnFail != null)
                OnFail(data);
            else
            {
                // Only the text before the first colon is tested. For example, postId:10_20 passes
                // 10_20 to OnSuccess, while error:Bad passes the whole reply to OnFail.
                string[] split = data.Split(':');
                if(JSVal_error.Equals(split[0]) && OnFail != null)
                    OnFail(data);
                if (JSVal_postId.Equals(split[0]) && OnSuccess != null)
                    OnSuccess(split[1]);
            }
        }
    }

    /// <summary>
    /// Its template holds no statements, so GetScript returns only whitespace.
    /// </summary>
    public class FeedPostDialog : GraphCall
    {
        const string JavaScript = @"
                
            ";

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            return script.ToString();
        }
        public override void DataAquired (string data)
        {
            // We do not need anything here. 
        }
    }


    /// <summary>
    /// Order id and item id decoded from a settled pay reply.
    /// </summary>
    public class PayResult
    {
        public string OrderId;
        public string ItemId;
    }

    /// <summary>
    /// Opens the pay dialog for one item id. The reply is
    /// settled:&lt;order&gt;:itemId:&lt;item&gt;, error:&lt;code&gt;, or canceled.
    /// </summary>
    public class PayDialog : GraphCall
    {
        const string JSKey_itemId = "MY_ITEM_ID";
        const string JSVal_settled = "settled";
        const string JSVal_error = "error";
        const string JSVal_canceled = "canceled";

        const string JavaScript = @"
                var alertUnity = function(answer)
                {
                    u.getUnity().SendMessage('GAME_OBJECT_NAME',
											 'GAME_OBJECT_CALLBACK',
											 answer);
                }
                // order_info can be anything you want; it will be passed to your 
                // Payments callback's payments_get_items function, which should 
                // be able to process and respond to this data.
                FB.ui({
                        method:     'pay',
                        action:     'buy_item',
                        order_info: 'MY_ITEM_ID', // Maximum of 31 chars
                      }, function(dialogResult)
                            {
                                // Facebook only returns an order_id if you've implemented
                                // the Credits Callback payments_status_update and settled
                                // the user's placed order.
                                if(dialogResult['order_id'])
                                {
                                    // Notify the user that the purchased item has been delivered
                                    // without a complete reload of the game.
                                    var fbdata = 'settled:' + String(dialogResult['order_id']) + ':itemId:MY_ITEM_ID';
                                    alertUnity(fbdata);
                                } else if(dialogResult['error_code']) {
                                    // Messed up.
                                    // Appropriately alert the user.
                                    alertUnity('error:' + String(dialogResult['error_code']));
                                } else {
                                    // Some fucking magic.
                                    // Appropriately alert the user.
                                    alertUnity('canceled');
                                }
                            });
            ";

        public string ItemId;

        public Action<PayResult> OnSuccess;
        public Action<string> OnError;
        public Action OnCanceled;

        public override string GetScript (string gameObjectName, string gameObjectCallback)
        {
            StringBuilder script = new StringBuilder(JavaScript);
            script.Replace(JSKey_gameObjectName, gameObjectName);
            script.Replace(JSKey_gameObjectCallback, gameObjectCallback);
            // ItemId fills both order_info and the settled reply text, which is how the item id
            // comes back in PayResult.
            script.Replace(JSKey_itemId, ItemId);
            return script.ToString();
        }

        public override void DataAquired (string data)
        {
            // The branches test with Contains in this order, so settled wins over error. Example:
            // settled:987:itemId:coins200 splits into settled, 987, itemId and coins200, giving
            // OrderId 987 and ItemId coins200.
            if(data.Contains(JSVal_settled) && OnSuccess != null)
            {
                var list = data.Split(':');
                OnSuccess(new PayResult()
                          {
                            ItemId = list[3],
                            OrderId = list[1]
                          });
            } else if(data.Contains(JSVal_error) && OnError != null) {
				// For example, error:5 hands 5 to OnError.
				OnError(data.Split(':')[1]);
            } else if(data.Contains(JSVal_canceled) && OnCanceled != null) {
                // A canceled reply carries no data, so OnCanceled takes no argument.
                OnCanceled();
            }
        }

        public override string ToString ()
        {
            return string.Format("PayDialog ItemId:{0}", ItemId);
        }
    }
}
