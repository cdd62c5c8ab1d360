/*
 * When the GUI event fires, sends an "ANCHOR/ON DRAG" message carrying the dragExited flag to the
 * VizioComponent cached from the handler's object, and logs the real time since startup.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.Vizio.Runtime;
using UnityEngine;

[Group("ITAT/ANCHOR")]
public class ObvobexGuiActionAnchorDrag : ObvobexGUIActionBase
{
    public bool dragExited;
    
    private VizioComponent _vizioComponent;

    public override void DoAction(params object[] data)
    {
        MessageManager.SendMsg(_vizioComponent, "ANCHOR/ON DRAG", dragExited);
        Debug.Log("Drag " + Time.realtimeSinceStartup);
    }

    public override void InitInRuntime(ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);
        // Caches the component once, so DoAction relies on this init having run first.
        _vizioComponent = handler.gameObject.GetComponent<VizioComponent>();
    }
}
