/*
 * On a sound prefab: once asked, the sound plays only while sound effects are on, and the object
 * is destroyed when its clip has played.
 */
using UnityEngine;

public class CheckSounds_State : MonoBehaviour
{
    public void DestroyAfterPlayingSound()
    {
        if (!UIMessages.AudioSetting.sound)
            audio.Stop();
        Destroy(gameObject, audio.clip != null ? audio.clip.length : 0f);
    }
}
