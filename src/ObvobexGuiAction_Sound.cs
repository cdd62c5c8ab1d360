/*
 * Plays, stops or toggles a sound through the handler's audio. InitInEditor adds an AudioSource to
 * the handler's object if it has none, and DoAction picks a clip and then acts on it by type.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Serialization;

public class ObvobexGuiAction_Sound
	: ObvobexGUIActionBase //An abstract class based on ScriptableObject 
{
    public ActionSoundType type = ActionSoundType.Play;
	public AudioClip audioClip;
	public AudioClip[] randomSounds;

	public override void InitInEditor (ObvobexGUIEventHandler handler)
	{
		base.InitInEditor (handler);
		AudioSource tempSrc = handler.gameObject.GetComponent<AudioSource>();
		if(tempSrc == null)
		{
			handler.gameObject.AddComponent<AudioSource>();
		}
	}
	public override void DoAction (params object[] data)
	{
		// A non-empty randomSounds wins over audioClip; Random.Range with int arguments excludes
		// the upper bound, so with 3 clips the index is 0, 1 or 2.
		AudioClip thisTime = randomSounds != null && randomSounds.Length > 0 ? randomSounds[Random.Range(0, randomSounds.Length)] : audioClip;
		switch(type)
		{
		case ActionSoundType.Play:
			handler.audio.clip = thisTime; handler.audio.Play();
			break;
		case ActionSoundType.Stop:
			handler.audio.Stop();
			break;
		case ActionSoundType.PingPong:
			if(handler.audio.isPlaying)
			{
				handler.audio.Stop();
			}
			else
			{
				handler.audio.clip = thisTime; handler.audio.Play();
			}
			break;
		}
	}
}
