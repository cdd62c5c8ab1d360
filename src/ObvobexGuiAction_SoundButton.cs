/*
 * Sends the message named by soundMessage and flips which of two indicator objects is active. The
 * new state is the opposite of rendererOn's activeSelf, so after each click exactly one of the two
 * objects is active.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Serialization;

using GuiSystem.Command;

using Pirates.Tool;

using UnityEngine;

[Group("Counter")]
public class ObvobexGuiAction_SoundButton : ObvobexGUIActionBase
{
    public Renderer rendererOn;
    public Name soundMessage;
    public Renderer rendererOff;
    public override void DoAction(params object[] data)
    {
        var temp = soundMessage.ConvertToString();
        Manager.MessageCall(this, temp);
        // Reads activeSelf, the object's own flag, so an inactive parent does not affect the
        // toggle.
        SetRevertControl(!rendererOn.gameObject.activeSelf);
    }
    /// <summary>
    /// Activates rendererOn's game object for true and rendererOff's for false, and deactivates the
    /// other.
    /// </summary>
    private void SetRevertControl(bool value)
    {
        if (value)
        {
            rendererOn.gameObject.SetActive(true);
            rendererOff.gameObject.SetActive(false);
        }
        else
        {
            rendererOn.gameObject.SetActive(false);
            rendererOff.gameObject.SetActive(true);
        }
    }
}
