/*
 * Plays a UI sound chosen by type through VirtualFeatures.audio. Hover and Click call the audio
 * system's own dedicated methods. RandomHitSound plays one clip picked at random from
 * randomSounds. Intro, ShowOrHidePanel, Shop, BackClick and Money all play audioClip the same way,
 * and a type not listed here plays nothing.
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
public class ObvobexGuiAction_Sound : ObvobexGUIActionBase 
{
    public ActionSoundType type;
    public AudioClip audioClip;
    public AudioClip[] randomSounds;

    public override void DoAction(params object[] data)
    {
        switch(type)
        {   
            // Special
            case ActionSoundType.Hover:
            {
                VirtualFeatures.audio.PlayHoverSound();
            }
            break;
            case ActionSoundType.Click:
            {
                VirtualFeatures.audio.PlayClickSound();
            }
             break;
            case ActionSoundType.RandomHitSound:
            {
                // Skips a null or empty array; Random.Range(0, 0) returns 0, which would index
                // past the end.
                if(randomSounds != null && randomSounds.Length != 0)
                {
                    // The int overload of Random.Range excludes its upper bound, so with 3 clips
                    // the index is 0, 1 or 2.
                    VirtualFeatures.audio.PlayOneClip(randomSounds[Random.Range(0, randomSounds.Length)], Vector3.one);
                }
            }
            break;
            
            // Sounds
            case ActionSoundType.Intro:
            {
                // This case and the four below make the identical call, with audioClip and the
                // same Vector3.one argument.
                VirtualFeatures.audio.PlayOneClip(audioClip,Vector3.one);
            }
            break;
            case ActionSoundType.ShowOrHidePanel:
            {
                VirtualFeatures.audio.PlayOneClip(audioClip,Vector3.one);
            }
            break;
            case ActionSoundType.Shop:
            {
                VirtualFeatures.audio.PlayOneClip(audioClip,Vector3.one);
            }
            break;
            case ActionSoundType.BackClick:
            {
                VirtualFeatures.audio.PlayOneClip(audioClip,Vector3.one);
            }
            break;
            case ActionSoundType.Money:
            {
                VirtualFeatures.audio.PlayOneClip(audioClip,Vector3.one);
            }
            break;   
        }
    }
}
