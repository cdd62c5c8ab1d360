/*
 * Opens url through Application.OpenURL every time the action is triggered, passing the string
 * exactly as configured.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using UnityEngine;

[Group("WEB")]
public class ObvobexGuiActionOpenUrl : ObvobexGUIActionBase
{
    public string url = "www.mygame.com";

    public override void DoAction (params object[] data)
    {
        Application.OpenURL(url);
    }
}
