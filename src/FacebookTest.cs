/*
 * Test harness: OnGUI buttons issue owner-info and friend-list request commands and queue a
 * PayDialog directly. Listeners registered in Start print the responses to the browser console
 * through Application.ExternalEval.
 */
using UnityEngine;

using ACCESS.Message;

using Facebook;

using Social;

public class FacebookTest : MonoBehaviour 
{
    /// <summary>
    /// console.log template whose argument sits in single quotes, so every value passes through
    /// ToJsString first.
    /// </summary>
    const string clf = "console.log('{0}');";

    void Start () 
    {
        ACCESS.Command.BaseCommand<cmdRespOwnerInfo>.AddListener(this, 
            (resp) =>
                    {
                        Application.ExternalEval(string.Format(clf, ToJsString(resp.ownerInfo)));
                    });

        ACCESS.Command.BaseCommand<cmdRespFrendList>.AddListener(this,
                    (resp) =>
                    {
                        Application.ExternalEval(string.Format(clf, "Firend list:"));
                        for(int i = 0, iEnd = resp.frendListUsers.Count; i < iEnd; i++)
                        {
                            Application.ExternalEval(string.Format(clf, ToJsString(resp.frendListUsers[i])));
                        }
                    });
    }

    void OnGUI()
    {
        GUILayout.BeginVertical("Test", GUIStyle.none);
        if(GUILayout.Button("GetOwnerInfo"))
        {
            cmdReqGetOwnerInfo cmd = new cmdReqGetOwnerInfo();
            cmd.Call(this, cmd);
        }
        
        if(GUILayout.Button("GetfriendList"))
        {
            cmdReqGetFrendList cmd = new cmdReqGetFrendList();
            cmd.Call(this, cmd);
        }

        if(GUILayout.Button("PayDialog"))
        {
			// coins200 becomes order_info and comes back as PayResult.ItemId on success.
			PayDialog pay = new PayDialog()
							{
								ItemId = "coins200",
								OnSuccess = (s) =>
									{
									   Application.ExternalEval(string.Format(clf, ToJsString(s)));
									},
								OnCanceled = () =>
									{
											   Application.ExternalEval(string.Format(clf, "canceled"));
									},
								OnError = (error) =>
									{
											   Application.ExternalEval(string.Format(clf, ToJsString(error)));
									}
							};
			FacebookManager.AsyncGraphCall(pay);

        }


        
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Concatenating with an empty string turns null into empty text. Besides backslash, quote, CR
    /// and LF, it escapes U+2028 and U+2029, which end a JS string literal just as a line break
    /// does.
    /// </summary>
    private static string ToJsString(object value)
    {
        return ("" + value).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n")
                           .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
    }
}
