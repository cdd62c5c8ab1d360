/*
 * Caches Animation components in InitInRuntime, from the handler's hierarchy or its own object per
 * inChildrens, and stops them when the action runs.
 */
using ACCESS;
using UnityEngine;

[ACCESS.Attributes.Group("Animation")]
public class AccessActionStopAllAnimations : ACCESS.Action.AccessActionBase
{
	private Animation[] _animations;
	public bool inChildrens = true;

	public override void InitInRuntime (AccessEventHandler handler)
	{
		base.InitInRuntime (handler);
		if (inChildrens)
		{
			_animations = handler.GetComponentsInChildren<Animation>();
		}
		else
		{
			// GetComponent may return null, so this one-slot array can hold null; DoAction checks
			// for it.
			_animations = new Animation[] {handler.GetComponent<Animation>()};
		}
	}

	public override void DoAction (params object[] data)
	{
		if (inChildrens)
		{
			int count = _animations.Length;
			for (int i = 0; i < count; i++)
			{
				_animations[i].Stop();
			}
		}
		else
		{
			if (_animations.Length > 0 && _animations[0] != null)
			{
				_animations[0].Stop();
			}
		}
	}
}
