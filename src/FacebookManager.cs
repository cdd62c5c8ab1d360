/*
 * Runs FB graph calls one at a time in the web page and routes each reply back to the call that
 * made it. Awake stores the singleton. Start registers listeners for three request commands, waits
 * for the end of the frame and evaluates the init script, whose reply reaches OnGraphInit. Once
 * GraphInit is set, Update takes the next queued GraphCall, evaluates its script with
 * OnGraphResponse as the reply target, and holds the call in callInProcess until the reply
 * arrives. This keeps replies matched to calls by order. The command handlers turn requests into
 * queued GraphCalls and answer with response commands built in those calls' callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

using ACCESS.Message;

using Social;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last FacebookManager to wake becomes the instance.
    /// </summary>
    static FacebookManager instance;

    /// <summary>
    /// Name of the method the page's SendMessage calls with each reply; it must stay equal to
    /// OnGraphResponse's name.
    /// </summary>
    const string GraphCallback = "OnGraphResponse";

    public string ApplicationId = "YOUR_APP_ID";
    public string ApplicationSecret = "YOUR_APP_SECRET";
    
    public bool CheckLoginStatus = true;
    public bool EnableCookies = true;
    public bool EnableOAuth = true;
    public bool ParseXFBML;

    /// <summary>
    /// Calls wait here until init is done and no other call is pending.
    /// </summary>
    Queue<GraphCall> queue = new Queue<GraphCall>();
    /// <summary>
    /// The call whose reply is awaited; null when the next call may start.
    /// </summary>
    GraphCall callInProcess;

    MyUser me;
    List<User> friends;

    public static FacebookManager Instance { get { return instance; } }

    public bool GraphInit { get; private set; }
    public bool MyUserLogin { get; private set; }

    protected void Awake()
    {
        instance = this;
    }

    protected IEnumerator Start()
    {
        GraphInit = false;
        ACCESS.Command.BaseCommand<cmdReqGetOwnerInfo>.AddListener(this, OnGetOwnerInfo);
        ACCESS.Command.BaseCommand<cmdReqGetFrendList>.AddListener(this, OnGetFriendList);
        ACCESS.Command.BaseCommand<cmdReqGetUsersInfo>.AddListener(this, OnGetUsersInfo);

        // Defers init to the end of the first frame. The init reply goes to the OnGraphInit method
        // by name, not through the queue.
        yield return new WaitForEndOfFrame();
        InitGraph init = new InitGraph()
                         {
                            ApplicationId=ApplicationId,
                            CheckLoginStatus = CheckLoginStatus,
                            EnableCookies = EnableCookies,
                            EnableOAuth = EnableOAuth,
                            ParseXFBML = ParseXFBML,
                            OnGraphInit = OnGraphInit
                        };
        // name is this component's game object name, which becomes the SendMessage target.
        Application.ExternalEval(init.GetScript(name, "OnGraphInit"));
    }

    /// <summary>
    /// Reached through SendMessage from the init script. It opens the queue and, when
    /// CheckLoginStatus is on, queues a login check that sets MyUserLogin on success.
    /// </summary>
    void OnGraphInit()
    {
        GraphInit = true;
        if(CheckLoginStatus)
            FacebookManager.AsyncGraphCall(new CheckLogin()
                                           {
                                                OnLoginSuccess = () =>
                                                {
                                                    MyUserLogin = true;
                                                }
                                           });
    }

    protected void Update()
    {
        // Starts at most one call per frame, and none while a reply is pending.
        if (GraphInit && callInProcess == null && queue.Count > 0)
        {
            callInProcess = queue.Dequeue();
            Application.ExternalEval(callInProcess.GetScript(name, GraphCallback));
        }    
    }

    /// <summary>
    /// Hands the reply to the pending call, then clears it so Update can start the next one.
    /// Callbacks may queue follow-up calls, which start on a later frame. A reply that arrives with
    /// no pending call is dropped.
    /// </summary>
    private void OnGraphResponse(string data)
    {
        if(callInProcess != null)
        {
            callInProcess.DataAquired(data);
            callInProcess = null;
        }
    }

    /// <summary>
    /// While no FacebookManager has woken yet, instance is null and the call is dropped without
    /// notice.
    /// </summary>
    public static void AsyncGraphCall(GraphCall graphCall)
    {
        if(instance != null && instance.queue != null)
            instance.queue.Enqueue(graphCall);
    }
    
    /// <summary>
    /// Queues one GetUser per requested id, and all of them fill the same response. The response is
    /// sent once the number of gathered users equals the number of requested ids.
    /// </summary>
    void OnGetUsersInfo (cmdReqGetUsersInfo cmd)
    {
        cmdRespUsersInfo call = new cmdRespUsersInfo();
        call.requester        = cmd.requester;
        foreach (string id in cmd.usersIdList)
            AsyncGraphCall(new GetUser()
                           {
                                Id = id,
                                OnGetUser = (user) =>
                                {
                                    call.usersInfo.Add(new BaseSocialUser() { firstName = user.FirstName, secondName = user.LastName, sex = user.Gender, socialId = user.Id });
                                    if (call.usersInfo.Count == cmd.usersIdList.Count)
                                        call.Call(this, call);
                                }
                           });
    }

    /// <summary>
    /// Each friend's name goes into firstName, because the list reply carries no separate last
    /// name.
    /// </summary>
    void OnGetFriendList(cmdReqGetFrendList cmd)
    {
        AsyncGraphCall(new GetMyFriends()
                       {
                            OnGetMyFriends = (list) =>
                            {
                                cmdRespFrendList call = new cmdRespFrendList();
                                call.requester        = cmd.requester;
                                foreach (Friend friend in list)
                                    call.frendListUsers.Add(new BaseSocialUser() { firstName = friend.Name, socialId = friend.Id });
                                call.Call(this, call);
                            }
                       });
    }

    /// <summary>
    /// Chains two calls: GetMyUser, then, inside its callback, a picture request for me. The
    /// response command is built and sent only after the picture reply arrives.
    /// </summary>
    void OnGetOwnerInfo(cmdReqGetOwnerInfo cmd)
    {
        AsyncGraphCall(new GetMyUser() 
                       {
                            OnGetMyUser = (user) =>
                            { GetPictureWithType picture = new GetPictureWithType()
                                               {
                                                   Id = "me",
                                                   OnGetPictureUrl = (url) =>
                                                   {
                                                       // Combines the user from the outer callback with the
                                                       // picture URL; authKey and bdate are empty strings.
                                                       cmdRespOwnerInfo call      = new cmdRespOwnerInfo();
                                                       call.requester             = cmd.requester;
                                                       call.ownerInfo = new BaseSocialUser()
                                                                        {
                                                                            authKey   = "",
                                                                            bdate     = "",
                                                                            firstName = user.FirstName,
                                                                            secondName= user.LastName,
                                                                            photoUrl  = url,
                                                                            sex       = user.Gender,
                                                                            socialId  = user.Id
                                                                        };
                                                        call.Call(this, call);
                                                    }
                                               };
                              // An owner without a picture comes without a photo.
                              picture.OnFailed = (error) => picture.OnGetPictureUrl(string.Empty);
                              AsyncGraphCall(picture);
                            }
                       });
    }
}
