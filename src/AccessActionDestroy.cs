/*
 * Destroys target at the end of the frame. A Transform is redirected to its GameObject, since
 * Unity does not allow destroying a Transform component directly.
 */
using UnityEngine;
using ACCESS.Attributes;
using ACCESS.Action;

[Group("Object")]
public class AccessActionDestroy : AccessActionBase
{

	public UnityEngine.Object target;

	public override void DoAction(params object[] data)
	{
		if(target is Transform){
			GameObject.Destroy(((Transform)target).gameObject);
		}
		else{
			GameObject.Destroy(target);
		}
	}
}
