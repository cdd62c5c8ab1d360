/*
 * Drives a sound on/off button. On initialization it hides the on-renderer when sound is disabled
 * and, at end of frame, puts the FSM in the state that matches the sound setting. Each press flips
 * the two renderers, sends soundMessage, stores the new setting and moves the FSM to SOUND_ON or
 * SOUND_OFF.
 */
using UnityEngine;
using Game.GUI.Tool;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.FSM;
using ACCESS.Attributes;

[Group("TORREDOR/Sound")]
public class ObvobexGuiAction_SoundButton_1 : ACCESS.Action.AccessActionBase
{
    public Renderer rendererOn;
    public Renderer rendererOff;
    public Name soundMessage;

    public override void InitInRuntime(AccessEventHandler handler)
    {
        base.InitInRuntime(handler);
        if (UIMessages.AudioSetting.sound == false)
        {
            if (rendererOn != null)
            {
                rendererOn.enabled = false;
            }
        }

        handler.StartCoroutineFromActionWaitForEndOfFrame(SetSoundState);
    }

    private void SetSoundState()
    {
        FSMCore.SetStateOn((Obvobex.AGUI.FSM.FSMStates)((UIMessages.AudioSetting.sound) ? (int)Obvobex.AGUI.FSM.FSM2VisualStudio.SOUND.ON : (int)Obvobex.AGUI.FSM.FSM2VisualStudio.SOUND.OFF), handler.gameObject);
    }

    public override void DoAction(params object[] data)
    {
        // Both renderers must be assigned for a press; rendererOff always ends opposite to the new
        // rendererOn, so turning on hides rendererOff and turning off shows it.
        rendererOn.enabled = !rendererOn.enabled;
        rendererOff.enabled = !rendererOn.enabled;
        Manager.MessageCall(this, soundMessage.ConvertToString());
        UIMessages.AudioSetting.OnSoundOn(rendererOn.enabled);
        if (rendererOn.enabled)
        {
            FSMCore.SetStateOn(FSMStates.SOUND_ON, handler.gameObject);

        }
        else
        {
            FSMCore.SetStateOn(FSMStates.SOUND_OFF, handler.gameObject);
        }
    }
}
