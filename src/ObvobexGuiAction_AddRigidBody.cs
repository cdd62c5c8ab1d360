/*
 * Adds a physics body to the event handler's object when the action fires. InitInEditor and
 * InitInRuntime record the handler's object, and DoAction later attaches a Rigidbody to it and
 * copies the eight public settings onto the body it has, or adds.
 */
using UnityEngine;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Obvobex.AGUI.Serialization;

[Group("Rigidbody")]
public class ObvobexGuiAction_AddRigidBody
	
	: ObvobexGUIActionBase //An abstract class based on ScriptableObject 
{
	//Define your parameters
	public float mass = 0f;
	public float drag = 0f;
	public float angularDrag = 0f;
	public bool useGravity = false;
	public bool isKinematic = false;
	public RigidbodyInterpolation interpolate = RigidbodyInterpolation.None;
	public CollisionDetectionMode collisionDetection = CollisionDetectionMode.Discrete;
	public RigidbodyConstraints constraints = RigidbodyConstraints.None;
	

	/// <summary>
	/// Private and unmarked, so Unity does not serialize it; the handler's InitInRuntime sets it
	/// before the first run.
	/// </summary>
	GameObject gameBody = null;
	public override void InitInEditor (ObvobexGUIEventHandler handler)
	{
		base.InitInEditor (handler);
		gameBody = handler.gameObject;
	}
	public override void InitInRuntime (ObvobexGUIEventHandler handler)
	{
		base.InitInRuntime (handler);
		gameBody = handler.gameObject;
	}
	public override void DoAction (params object[] data)
	{
		Rigidbody rigidbody = gameBody.GetComponent<Rigidbody>();
		if (rigidbody == null)
			rigidbody = gameBody.AddComponent<Rigidbody>();
		rigidbody.mass = mass;
		rigidbody.drag = drag;
		rigidbody.angularDrag = angularDrag;
		rigidbody.useGravity = useGravity;
		rigidbody.isKinematic = isKinematic;
		rigidbody.interpolation = interpolate;
		rigidbody.collisionDetectionMode = collisionDetection;
		rigidbody.constraints = constraints;
	}
}
