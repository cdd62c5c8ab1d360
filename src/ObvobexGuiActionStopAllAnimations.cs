/*
 * Stops the Animation of the handler's object, or every Animation under it with inChildrens; the
 * components are gathered once, at runtime init.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

[Group("Animation")]
public class ObvobexGuiActionStopAllAnimations : ObvobexGUIActionBase
{
	private Animation[] _animations;
	public bool inChildrens = true;

	public override void InitInRuntime (ObvobexGUIEventHandler handler)
	{
		base.InitInRuntime (handler);
		if (inChildrens)
		{
			_animations = handler.GetComponentsInChildren<Animation>();
		}
		else
		{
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
