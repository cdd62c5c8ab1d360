/*
 * Keeps the handler's game object alive across scene loads by registering it with
 * SceneManagerExtension, then calling Unity's DontDestroyOnLoad on it.
 */
using GuiSystem;

using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

using UnityEngine;

[Group("ITAT")]
public class ObvobexGuiActionDontDestroyMe : ObvobexGUIActionBase 
{
    public override void DoAction(params object[] data)
    {
        SceneManagerExtension.MakeMeDontDestroy(handler.gameObject, handler.gameObject, false);
        DontDestroyOnLoad(handler.gameObject);
    }
}
