/*
 * Sets the enabled flag of a target MonoBehaviour and of every entry in moreObjects, turning each
 * on, turning each off, or flipping its current state, depending on set.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
[Group("Activate")]
public class ObvobexGuiActionActivateMonobeh : ObvobexGUIActionBase 
{
		public ActionOnOff	set;
		public MonoBehaviour target;
		public MonoBehaviour[] moreObjects;
		
		public override void DoAction (params object[] data)
		{
			// Unity's bool conversion skips a null or destroyed target, and the same check guards
			// each extra entry.
			if(target)
				switch(set){
					case ActionOnOff.On: 		Do (target,true); break;
					case ActionOnOff.Off: 		Do (target,false); break;
					case ActionOnOff.PingPong:	Do (target,!target.enabled); break;
				}

			if(moreObjects!=null)
			{
				int l = moreObjects.Length;
				for (int i = 0; i < l; i++) {
					MonoBehaviour t = moreObjects[i];			
					
					if(t)
						switch(set){
							case ActionOnOff.On: 		Do (t,true); break;
							case ActionOnOff.Off: 		Do (t,false); break;
							case ActionOnOff.PingPong:	Do (t,!t.enabled); break;
						}
				}
			}
				
		}
		
		private void Do(MonoBehaviour mb,bool state)
		{
			mb.enabled = state;
		}
}
