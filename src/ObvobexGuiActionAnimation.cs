/*
 * Runs, stops, pauses or resumes animation on the handler's GameObject. A pause saves the default
 * clip's playback time in a dictionary shared by every instance, and a later Continue restores
 * that time once.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using System.Collections.Generic;
using Obvobex.AGUI;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Message.BaseTypes;
using Obvobex.AGUI.Trigger;

[Group("Animation")]
public class ObvobexGuiActionAnimation : ObvobexGUIActionBase {
		public ActionAnimationType type;
		public AnimationClip animationClip;
		public AnimationClip[] randomAnimationClips;
		public float fadeLength= 1.0f;
		
		private static Dictionary<object, float> animsTimes = new Dictionary<object, float>();
		
		public static void ClearAnimationTimes()
		{
			ObvobexGuiActionAnimation.animsTimes.Clear();
		}

		public override void InitInRuntime (ObvobexGUIEventHandler handler)
		{
			base.InitInRuntime (handler);
			#region register clear events
			// Passes ClearAnimationTimes to the message manager's clear-listener registration, so
			// saved pause times can be dropped through it.
			Obvobex.AGUI.Message.Manager.OnClearListenersRegister(ObvobexGuiActionAnimation.ClearAnimationTimes);
			#endregion
		}
		
		public override void InitInEditor (ObvobexGUIEventHandler handler)
		{
			base.InitInEditor(handler);
			// Adds an Animation component when one is missing, because every case in DoAction goes
			// through handler.animation.
			if(handler.gameObject.GetComponent<Animation>()==null)
			{
				handler.gameObject.AddComponent<Animation>();
			}
		}	
		
		public override void DoAction (params object[] data)
		{
			switch(type)
			{
				case ActionAnimationType.Run: 	// coroutine
						// Stopping first keeps only one DoTimedAnimationAction coroutine running,
						// and that coroutine receives this action as its argument.
						handler.StopCoroutine("DoTimedAnimationAction");
						handler.StartCoroutine("DoTimedAnimationAction", this);
					break;
				case ActionAnimationType.Stop:	// stop animationClip
						handler.StopCoroutine("DoTimedAnimationAction");
						handler.animation.Stop();
					break;
				case ActionAnimationType.Pause:	// pause animationClip
					{	
						AnimationState anim = handler.animation[handler.animation.clip.name];
						if(ObvobexGuiActionAnimation.animsTimes.ContainsKey(anim))
							ObvobexGuiActionAnimation.animsTimes[anim] = anim.time;
						else 
							ObvobexGuiActionAnimation.animsTimes.Add(anim,anim.time);
						handler.animation.Stop();
					}
					break;
				case ActionAnimationType.Continue: // Continue animationClip
					{
						AnimationState anim = handler.animation[handler.animation.clip.name];
						if(ObvobexGuiActionAnimation.animsTimes.ContainsKey(anim))
						{
							// The saved time is restored after Play starts the clip, and the entry
							// is removed, so a second Continue does nothing.
							handler.animation.Play();
							anim.time = ObvobexGuiActionAnimation.animsTimes[anim];
							ObvobexGuiActionAnimation.animsTimes.Remove(anim);
						}
					}
					break;
			}

		}
}
