/*
 * Ensures the handler's GameObject has a Rigidbody and copies every configured physics setting
 * onto it each time the action runs. The target object is recorded in InitInEditor, so DoAction
 * depends on that having run.
 */
using UnityEngine;

[ACCESS.Attributes.Group("Rigidbody")]
public class AccessAction_AddRigidBody : ACCESS.Action.AccessActionBase
{
	public float mass;
	public float drag;
	public float angularDrag;
	public bool useGravity;
	public bool isKinematic;
	public RigidbodyInterpolation interpolate;
	public CollisionDetectionMode collisionDetection;
	public RigidbodyConstraints constraints;

	[SerializeField] private GameObject gameBody;

	public override void InitInEditor (AccessEventHandler handler)
	{
		base.InitInEditor (handler);

		gameBody = handler.gameObject;
	}

	public override void DoAction(params object[] data)
	{
		var rigiBody = gameBody.GetComponent<Rigidbody>();
		// Reuses an existing Rigidbody, so repeated runs reconfigure the same component.
		if (rigiBody == null)
			rigiBody = gameBody.AddComponent<Rigidbody>();

		rigiBody.mass = mass;
		rigiBody.drag = drag;
		rigiBody.angularDrag = angularDrag;
		rigiBody.useGravity = useGravity;
		rigiBody.isKinematic = isKinematic;
		rigiBody.interpolation = interpolate;
		rigiBody.collisionDetectionMode = collisionDetection;
		rigiBody.constraints = constraints;
	}
}
