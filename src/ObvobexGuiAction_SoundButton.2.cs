/*
 * Toggles sound from a GUI button that shows one of two renderers. At startup it hides rendererOn
 * if sound is off, then sets the FSM state from the saved setting once the frame ends. Each press
 * flips the renderers, sends soundMessage, stores the new setting and updates the FSM state.
 */
using UnityEngine;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Action;

[Obvobex.AGUI.Attributes.Group("TORREDOR/Sound")]
public class ObvobexGuiAction_SoundButton : ObvobexGUIActionBase
{
    public Renderer rendererOn, rendererOff;

    public Name soundMessage;
	
    public override void InitInRuntime(ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);

        if (!UIMessages.AudioSetting.sound && rendererOn)
        {
            rendererOn.enabled = false;
        }

        handler.StartCoroutineFromActionWaitForEndOfFrame(SetSoundState);
    }


    private void SetSoundState()
    {
        FSMCore.SetStateOn((FSMStates)((UIMessages.AudioSetting.sound) ? FSM2VisualStudio.SOUND.ON : FSM2VisualStudio.SOUND.OFF), handler.gameObject);
    }

    public override void DoAction(params object[] data)
    {
        // rendererOn's new state drives everything after this, and rendererOff is always set to
        // its opposite, so after a press exactly one of the two renderers is shown.
        rendererOn.enabled = !rendererOn.enabled;
        rendererOff.enabled = !rendererOn.enabled;
        Manager.MessageCall(this, soundMessage.ConvertToString());
        UIMessages.AudioSetting.OnSoundOn(rendererOn.enabled);
        if (rendererOn.enabled)
            FSMCore.SetStateOn(FSMStates.SOUND_ON, handler.gameObject);
        else
            FSMCore.SetStateOn(FSMStates.SOUND_OFF, handler.gameObject);
    }


}
