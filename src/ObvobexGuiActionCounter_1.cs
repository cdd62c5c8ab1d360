/*
 * Calls targetHandler.OnEvent when the running count equals count; order 0 then disables the
 * action, order 1 advances the count.
 */
using ACCESS;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

[ACCESS.Attributes.Group("Counter")]
public class ObvobexGuiActionCounter_1 : ACCESS.Action.AccessActionBase
{
	public ObvobexGUIEventHandler targetHandler;

	public int count;

	[HideInInspector]
	public int order;

	bool _executed;

	int _currentCount;

	public override void DoAction (params object[] data)
	{
		if(_executed)
		{
			return;
		}

		if(targetHandler && _currentCount == count)
		{
			targetHandler.OnEvent();
		}


		switch(order)
		{
			case 0: _executed = true;
				break;
			case 1: _currentCount++;
				// Wraps to 0 past count, so count 2 fires on the 3rd, 6th, 9th call.
				if(_currentCount > count)
				{
					_currentCount = 0;
				}
				break;
		}
	}
}
