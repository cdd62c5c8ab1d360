/*
 * Mirrors the stored audio settings into the FSM on the handler's object, setting one on or off
 * state each for sound and for music.
 */
using Obvobex.AGUI.FSM;
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("ITAT/Sound")]
public class ObvobexGuiActionCheckSoundAndMusicState_1 : ACCESS.Action.AccessActionBase
{
	public override void DoAction (params object[] data)
	{
		FSMCore.SetStateOn(UIMessages.AudioSetting.sound
		                   ? FSMStates.SOUND_ON
		                   : (FSMStates)FSM2VisualStudio.SOUND.OFF, handler.gameObject);
		FSMCore.SetStateOn(UIMessages.AudioSetting.music
		                   ? FSMStates.MUSIC_ON
		                   : (FSMStates)FSM2VisualStudio.MUSIC.OFF, handler.gameObject);
	}
}
