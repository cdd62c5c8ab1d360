/*
 * Runs one playback command on audioSource each time the action fires, with callMethod choosing
 * among one-shot, play, stop and pause; nothing happens when no source is assigned.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Audio/AudioSource Set")]
public class AccessActionAudioSource : ACCESS.Action.AccessActionBase
{
	public AudioSource audioSource;

	public AudioClip OptinalOneShotAudioClip;

	public SHow callMethod;
	
	[System.Serializable]
	public enum SHow
	{
		PlayOneShot = 1,
		Play = 2,
		Stop = 3,
		Pause = 4,
	}
	
	public override void DoAction(params object[] data)
	{
		if (audioSource == null)
		{
			return;
		}
		
		switch (callMethod)
		{
		case SHow.PlayOneShot:
			audioSource.PlayOneShot(OptinalOneShotAudioClip);
			break;
		case SHow.Play:
			audioSource.Play();
			break;
		case SHow.Stop:
			audioSource.Stop();
			break;
		case SHow.Pause:
			audioSource.Pause();
			break;
		default:
			// Reached when callMethod holds a value outside the four members, such as 0, the
			// default for an enum field.
			throw new System.ArgumentOutOfRangeException();
		}
	}
}
