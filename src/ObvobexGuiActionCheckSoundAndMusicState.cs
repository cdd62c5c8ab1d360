/*
 * Copies the stored sound and music flags onto the handler's object as FSM states, setting
 * SOUND_ON or SOUND_OFF, then MUSIC_ON or MUSIC_OFF.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

[Group("ITAT/Sound")]
public class ObvobexGuiActionCheckSoundAndMusicState : ObvobexGUIActionBase
{
    public override void DoAction(params object[] data)
    {
        FSMCore.SetStateOn(UIMessages.AudioSetting.sound ? FSMStates.SOUND_ON : FSMStates.SOUND_OFF, handler.gameObject);
        FSMCore.SetStateOn(UIMessages.AudioSetting.music ? FSMStates.MUSIC_ON : FSMStates.MUSIC_OFF, handler.gameObject);
    }
}
