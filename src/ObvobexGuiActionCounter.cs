/*
 * Forwards an event to targetHandler's OnEvent when an internal tally equals count, with order
 * choosing between a one-shot and a repeating cycle.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Attributes;

using UnityEngine;

[Group("Counter")]
public class ObvobexGuiActionCounter : ObvobexGUIActionBase
{
	public ObvobexGUIEventHandler targetHandler;
	public int count;
	
	[HideInInspector]
	public int order = 0;
	
	private bool _executed;
	private int _currentCount;
	
	public override void DoAction(params object[] data)
	{
		if(_executed) return;
		
		if(targetHandler && count == _currentCount)
		{
			targetHandler.OnEvent();
		}
		
		// Order 0 stops the action after its first call, so it fires only if count is 0. Order 1
		// counts up and wraps: with count 2 the tally runs 0, 1, 2, 0, firing on every third call.
		switch (order)
		{
			case 0:
			{
				_executed = true;
			}
			break;
			case 1:
			{
				_currentCount++;
				if(_currentCount > count)
					_currentCount = 0;
			}
			break;
		}
	}
}
