/*
 * Drives the legacy Animation component. Run restarts a handler coroutine named
 * DoTimedAnimationAction, and Stop stops it along with the animation. Pause saves the default
 * clip's time in a static table and stops. Continue plays again and restores that time. The table
 * is shared by all instances and cleared through a callback registered with Message.Manager at
 * runtime init.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("Animation")]
public class AccessActionAnimation : AccessActionBase
{
	public ActionAnimationType type;


	public AnimationClip animationClip;
	public AnimationClip[] randomAnimationClips;
	public float fadeLength = 1.0f;

	/// <summary>
	/// Keyed by AnimationState, so pausing two clips or two objects keeps separate saved times.
	/// </summary>
	static Dictionary<object, float> animsTimes = new Dictionary<object, float>();

	public static void ClearAnimationTimes()
	{
		animsTimes.Clear();
	}

	public override void InitInRuntime (AccessEventHandler handler)
	{
		base.InitInRuntime (handler);
		ACCESS.Message.Manager.OnClearListenersRegister(ClearAnimationTimes);
	}

	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);
		
		// Adds the component in the editor so an Animation exists on the handler's object when the
		// action runs.
		if(handler.gameObject.GetComponent<UnityEngine.Animation>() == null)
			handler.gameObject.AddComponent<UnityEngine.Animation>();
	}

	public override void DoAction (params object[] data)
	{
		UnityEngine.Animation anim = animation;

		switch(type){

			case ActionAnimationType.Run:

				// Stops any running copy first, so repeated Run calls do not stack coroutines. The
				// string-based Stop only affects coroutines started with the string overload.
				handler.StopCoroutine("DoTimedAnimationAction");				
				handler.StartCoroutine("DoTimedAnimationAction",this);
				break;
			
			case ActionAnimationType.Stop:
				handler.StopCoroutine("DoTimedAnimationAction");
				anim.Stop();
				break;

			case ActionAnimationType.Pause:

				// Uses the default clip, so anim.clip must be set.
				AnimationState s = anim[anim.clip.name];
				
				if(animsTimes.ContainsKey(s))
				     animsTimes[s] = s.time;
				else
					animsTimes.Add(s,s.time);
				
				anim.Stop();
				break;

			case ActionAnimationType.Continue:
			    s = anim[anim.clip.name];
			
				if(animsTimes.ContainsKey(s)){
					anim.Play();
					// The time is set after Play because Play rewinds the state. The entry is
					// removed so a second Continue does nothing.
					s.time = animsTimes[s];
					animsTimes.Remove(s);
				}
				break;
		}
	}
}
