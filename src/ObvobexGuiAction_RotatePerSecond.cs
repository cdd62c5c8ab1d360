/*
 * Rotates a transform at a steady rate given in degrees per second. Both init methods fall back to
 * the handler's own transform if none was set, and DoAction scales the angles by frame time.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Serialization;

[Group("Transform")]
public class ObvobexGuiAction_RotatePerSecond
	
	: ObvobexGUIActionBase //An abstract class based on ScriptableObject 
{
	//Define your parameters
	public Transform transform;
	public Vector3 angles = Vector3.zero;
	public Space relativeTo = Space.World;

    public override void InitInEditor(ObvobexGUIEventHandler handler)
    {
        base.InitInEditor(handler);
        if (transform == null)
        {
            transform = handler.transform;
        }
    }

    public override void InitInRuntime(ObvobexGUIEventHandler handler)
    {
        base.InitInRuntime(handler);
        if (transform == null)
        {
            transform = handler.transform;
        }
    }

	public override void DoAction (params object[] data)
	{
        if (transform)
        {
            // Example: angles (0, 90, 0), deltaTime 0.02 and TimeScale 1 give a 1.8 degree turn;
            // run every frame, that adds up to 90 degrees per second.
            transform.Rotate(angles * Time.deltaTime * ObvobexGUIEventHandler.TimeScale, relativeTo);
        }
	}
}
