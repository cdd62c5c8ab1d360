using UnityEngine;
using NodeCanvas.Variables;
using System.Xml.Serialization;
using System.Linq;
using System;
using ACCESS;

public partial class AnimationExecutor : ACCESS.Action.AccessActionBase
{
    #region AnimationExecutor
    public override void DoAction(params object[] data)
    {
        int count = itemTable.Count;

        for (int i = 0; i < count; i++)
        {
            var v = itemTable[i];

            if (v.method)
            {
                switch (v.itemNameUin)
                {
                    case 1790516659: //Public void Stop(): Stops playing all animations that were started with this Animation.
                        {
                            int c = MethodArgumentItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Stop();
                                    break;
                                }
                            }
                            break;
                        }
                    case -328993275: //Public void Stop(animation:String): Stops an animation named /name/.
                        {
                            int c = MethodArgumentStringnameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringnameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Stop(MethodArgumentStringnameItems[j].name);
                                    break;
                                }
                            }
                            break;
                        }
                    case -198766685: //Public void Rewind(animation:String): Rewinds an animation named /name/.
                        {
                            int c = MethodArgumentStringnameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringnameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Rewind(MethodArgumentStringnameItems[j].name);
                                    break;
                                }
                            }
                            break;
                        }
                    case -1100932935: //Public void Rewind(): Rewinds all animations.
                        {
                            int c = MethodArgumentItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Rewind();
                                    break;
                                }
                            }
                            break;
                        }
                    case -132634690: //Public void Sample(): Samples animations at the current state.
                        {
                            int c = MethodArgumentItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Sample();
                                    break;
                                }
                            }
                            break;
                        }
                    case 1438555661: //Public AnimationState CrossFade(animation:String, fadeLength:Single, mode:PlayMode): Fades the animation with name /animation/ in /fadeLength/ seconds and fades out all other animations in /fadeLength/ seconds. Optionally animations can be stopped using PlayMode.StopSameLayer or PlayMode.StopAll.
                        {
                            int c = MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.CrossFade(MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems[j].animation, MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems[j].fadeLength, MethodArgumentStringanimationFloatfadeLengthPlayModemodeItems[j].mode);
                                    break;
                                }
                            }
                            break;
                        }
                    case 1307693334: //Public AnimationState CrossFade(animation:String, fadeLength:Single): Fades the animation with name /animation/ in /fadeLength/ seconds and fades out all other animations in /fadeLength/ seconds. Animations are stopped in the same layer when all weight values reaches zero.
                        {
                            int c = MethodArgumentStringanimationFloatfadeLengthItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationFloatfadeLengthItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.CrossFade(MethodArgumentStringanimationFloatfadeLengthItems[j].animation, MethodArgumentStringanimationFloatfadeLengthItems[j].fadeLength);
                                    break;
                                }
                            }
                            break;
                        }
                    case -1267595847: //Public AnimationState CrossFade(animation:String): Fades the animation named /animation/ in over a default fade length (0.3 seconds) and fades out all other animations over the same amount of time.
                        {
                            int c = MethodArgumentStringanimationItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.CrossFade(MethodArgumentStringanimationItems[j].animation);
                                    break;
                                }
                            }
                            break;
                        }
                    case 1645277615: //Public AnimationState Blend(animation:String, targetWeight:Single, fadeLength:Single): Smoothly blends an animation to /targetWeight/ in /fadeLength/ seconds. Animations that have been blended in will be blended out once they are faded in completely.
                        {
                            int c = MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Blend(MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems[j].animation, MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems[j].targetWeight, MethodArgumentStringanimationFloattargetWeightFloatfadeLengthItems[j].fadeLength);
                                    break;
                                }
                            }
                            break;
                        }
                    case 340596322: //Public AnimationState Blend(animation:String, targetWeight:Single): Blends an animation to /targetWeight/ over a default fade length. Animations that have been blended in will be blended out once they are fully faded in.
                        {
                            int c = MethodArgumentStringanimationFloattargetWeightItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationFloattargetWeightItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Blend(MethodArgumentStringanimationFloattargetWeightItems[j].animation, MethodArgumentStringanimationFloattargetWeightItems[j].targetWeight);
                                    break;
                                }
                            }
                            break;
                        }
                    case -1183180806: //Public AnimationState Blend(animation:String): Blends an animation to full weight over a default fade length (0.3 seconds). Animations that have been blended in will be blended out once they are fully faded in.
                        {
                            int c = MethodArgumentStringanimationItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringanimationItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.Blend(MethodArgumentStringanimationItems[j].animation);
                                    break;
                                }
                            }
                            break;
                        }
                    case -324044266: //Public AnimationState AddClip(clip:AnimationClip, newName:String): Adds /clip/ to the Animation with the name /newName/.
                        {
                            int c = MethodArgumentAnimationClipclipStringnewNameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentAnimationClipclipStringnewNameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.AddClip(MethodArgumentAnimationClipclipStringnewNameItems[j].clip, MethodArgumentAnimationClipclipStringnewNameItems[j].newName);
                                    break;
                                }
                            }
                            break;
                        }
                    case 1224006077: //Public AnimationState AddClip(clip:AnimationClip, newName:String, firstFrame:Int32, lastFrame:Int32, addLoopFrame:Boolean): Adds the frames of /clip/ from /firstFrame/ to /lastFrame/ inclusive to the Animation with the name /newName/. /addLoopFrame/ attempts to interpolate across the loop boundary.
                        {
                            int c = MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.AddClip(MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].clip, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].newName, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].firstFrame, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].lastFrame, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameBooladdLoopFrameItems[j].addLoopFrame);
                                    break;
                                }
                            }
                            break;
                        }
                    case 1222163956: //Public AnimationState AddClip(clip:AnimationClip, newName:String, firstFrame:Int32, lastFrame:Int32): Adds the frames of /clip/ from /firstFrame/ to /lastFrame/ inclusive to the Animation with the name /newName/.
                        {
                            int c = MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.AddClip(MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems[j].clip, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems[j].newName, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems[j].firstFrame, MethodArgumentAnimationClipclipStringnewNameIntfirstFrameIntlastFrameItems[j].lastFrame);
                                    break;
                                }
                            }
                            break;
                        }
                    case 1542766024: //Public Void RemoveClip(clip:AnimationClip): Remove a certain clip from the animation.
                        {
                            int c = MethodArgumentAnimationClipclipItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentAnimationClipclipItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.RemoveClip(MethodArgumentAnimationClipclipItems[j].clip);
                                    break;
                                }
                            }
                            break;
                        }
                    case -2136608497: //Public Void RemoveClip(clipName:String): Remove clips by name from the animation.
                        {
                            int c = MethodArgumentStringclipNameItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentStringclipNameItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.RemoveClip(MethodArgumentStringclipNameItems[j].clipName);
                                    break;
                                }
                            }
                            break;
                        }
                    case -850919343: //Public void SyncLayer(layer:Int32): Synchronizes all animations in the specified animation layer.
                        {
                            int c = MethodArgumentIntlayerItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (MethodArgumentIntlayerItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.SyncLayer(MethodArgumentIntlayerItems[j].layer);
                                    break;
                                }
                            }
                            break;
                        }
                }
            }
            else
            {
                switch (v.itemNameUin)
                {
                    case 1283976420: //If false animations will be updated synchronously with the Update function instead of the FixedUpdate function.
                        {
                            int c = VariableDataBoolanimatePhysicsItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataBoolanimatePhysicsItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.animatePhysics = VariableDataBoolanimatePhysicsItems[j].animatePhysics;
                                    break;
                                }
                            }
                            break;
                        }
                    case 488487207: //The default animation clip that is played if you call Play without any parameters.
                        {
                            int c = VariableDataAnimationClipclipItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataAnimationClipclipItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.clip = VariableDataAnimationClipclipItems[j].clip;
                                    break;
                                }
                            }
                            break;
                        }
                    case 1833442236: //Controls weather this animation component get culled when all renderers are culled.
                        {
                            int c = VariableDataAnimationCullingTypecullingTypeItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataAnimationCullingTypecullingTypeItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.cullingType = VariableDataAnimationCullingTypecullingTypeItems[j].cullingType;
                                    break;
                                }
                            }
                            break;
                        }
                    case -1157514894: //Enabled behaviours are updated, disabled behaviours are not.
                        {
                            int c = VariableDataBoolenabledItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataBoolenabledItems[j].uin == v.itemNumber)
                                {
                                    ((UnityEngine.Behaviour)targetAnimation).enabled = VariableDataBoolenabledItems[j].enabled;
                                    break;
                                }
                            }
                            break;
                        }
                    case -235534990: //Use this to set or get a bounding volume used for visibility culling. Bounding volume coordinates are local to the game object.
                        {
                            int c = VariableDataBoundslocalBoundsItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataBoundslocalBoundsItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.localBounds = VariableDataBoundslocalBoundsItems[j].localBounds;
                                    break;
                                }
                            }
                            break;
                        }
                    case -1643776482: //If enabled, the default animation will automatically start playing at start.
                        {
                            int c = VariableDataBoolplayAutomaticallyItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataBoolplayAutomaticallyItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.playAutomatically = VariableDataBoolplayAutomaticallyItems[j].playAutomatically;
                                    break;
                                }
                            }
                            break;
                        }
                    case 1442042117: //Sets the wrap mode of all the animation states.
                        {
                            int c = VariableDataWrapModewrapModeItems.Count;
                            for (int j = 0; j < c; j++)
                            {
                                if (VariableDataWrapModewrapModeItems[j].uin == v.itemNumber)
                                {
                                    targetAnimation.wrapMode = VariableDataWrapModewrapModeItems[j].wrapMode;
                                    break;
                                }
                            }
                            break;
                        }
                }
            }
        }
    }
    #endregion
}
