/*
 * Plays, stops or toggles the handler's audio, choosing a random clip from randomSounds when any
 * are set and otherwise audioClip. InitInEditor adds an AudioSource to the handler's object if it
 * has none.
 */
using ACCESS.Action;
using UnityEngine;

public class AccessAction_Sound : ACCESS.Action.AccessActionBase
{
	public ActionSoundType type;

	public AudioClip audioClip;

	public AudioClip[] randomSounds;

	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);

		if (handler.gameObject.GetComponent<AudioSource>() == null)
		{
			handler.gameObject.AddComponent<AudioSource>();
		}
	}

	public override void DoAction(params object[] data)
	{
		// Random.Range with int bounds excludes the maximum, so the index stays within
		// 0..Length-1.
		AudioClip clip = randomSounds != null && randomSounds.Length > 0 
			? randomSounds[Random.Range(0, randomSounds.Length)] : audioClip;

		switch (type)
		{
			case ActionSoundType.Play:
				handler.audio.clip = clip;
				handler.audio.Play();
				break;
			case ActionSoundType.Stop:
				handler.audio.Stop();
				break;
			case ActionSoundType.PingPong:
				if(handler.audio.isPlaying){
					handler.audio.Stop();
				} else {
					handler.audio.clip = clip;
					handler.audio.Play();
				}
				break;
		}
	}
}
