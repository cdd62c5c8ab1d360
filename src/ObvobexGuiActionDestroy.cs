/*
 * Destroys target when the action fires. A Transform target takes its whole GameObject with it,
 * because Unity does not allow a Transform component to be destroyed alone.
 */
using UnityEngine;
using System;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Message.BaseTypes;
using Obvobex.AGUI.Trigger;

[Group("Object")]
public class ObvobexGuiActionDestroy : ObvobexGUIActionBase {
		public UnityEngine.Object target;
		
		public override void DoAction (params object[] data)
		{
			if((object)target is UnityEngine.Transform)
			{
				UnityEngine.Object.Destroy(((UnityEngine.Transform)(object)target).gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(target);
			}
		}
}
