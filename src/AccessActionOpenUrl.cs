/*
 * Opens url through Application.OpenURL every time the action is triggered, passing the string
 * exactly as configured.
 */
using UnityEngine;

[ACCESS.Attributes.Group("WEB")]
public class AccessActionOpenUrl : ACCESS.Action.AccessActionBase
{
    private const string JSKey_uri = "NEW_URL";
    private const string JSKey_inNewWindow = "PAGE_TYPE";
    private const string JSVal_blank = "_blank";
    private const string JSVal_self = "_top";
    private const string JavaScript = "\r\n            window.open('NEW_URL', 'PAGE_TYPE');           \r\n        ";

    public string url = "www.mygame.com";

    public override void DoAction (params object[] data)
    {
        Application.OpenURL(url);
    }
}
