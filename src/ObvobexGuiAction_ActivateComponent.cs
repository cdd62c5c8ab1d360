/*
 * Enables or disables the assigned MonoBehaviour according to setEnable each time the action runs.
 */
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Action;

using UnityEngine;

using GuiSystem;

[Group("ITAT")]
public class ObvobexGuiAction_ActivateComponent : ObvobexGUIActionBase
{
    public MonoBehaviour component;
    public bool setEnable;
    
    public override void DoAction(params object[] data)
    {
        component.enabled = setEnable;
    }
}
