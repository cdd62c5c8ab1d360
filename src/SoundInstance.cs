/*
 * Registers itself with the audio settings on Start and unregisters on destroy.
 */
using UnityEngine;

public class SoundInstance : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		UIMessages.AudioSetting.RegisterSoundInstance( this );
	}

	void OnDestroy()
	{
		UIMessages.AudioSetting.UnRegisterSoundInstance( this );
	}
}
