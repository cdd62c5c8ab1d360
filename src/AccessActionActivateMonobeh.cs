/*
 * Enables, disables or toggles the target behaviour and each live entry of moreObjects, according
 * to set. PingPong flips each component's own enabled flag, so components in mixed states stay
 * mixed, each reversed. None changes nothing.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("Activate")]
public class AccessActionActivateMonobeh : AccessActionBase
{
	public ActionOnOff set;
	public MonoBehaviour target;
	public MonoBehaviour[] moreObjects;

	public override void DoAction (params object[] data)
	{
		// Unity's bool conversion is false for destroyed components as well as null ones, so both
		// are skipped.
		if (target) {
			switch (set) {
				case ActionOnOff.On:
					Do (target, true);
					break;
				case ActionOnOff.Off:
					Do (target, false);
					break;
				case ActionOnOff.PingPong:
					Do (target, !target.enabled);
					break;
				case ActionOnOff.None:
					break;
			}
		}

		// A null array only skips the extra objects. The target has already been handled above.
		if (moreObjects == null)
			return;
		
		int leng = moreObjects.Length;
		for (int i=0; i<leng; i++) {
			
			MonoBehaviour mb = moreObjects [i];
			if (mb) {
				switch (set) {
					case ActionOnOff.On:
						Do (mb, true);
						break;
					case ActionOnOff.Off:
						Do (mb, false);
						break;
					case ActionOnOff.PingPong:
						Do (mb, !mb.enabled);
						break;
					case ActionOnOff.None:
						break;
				}
			}
		}
	}
	
	private void Do (MonoBehaviour mb, bool state)
	{
		mb.enabled = state;
	}
}
