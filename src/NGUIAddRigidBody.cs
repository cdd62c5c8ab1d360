/*
 * Gives every collider on this object or its children that has no Rigidbody a kinematic one, and
 * toggles disabled colliders on and off.
 */
using UnityEngine;

public class NGUIAddRigidBody : MonoBehaviour
{	
	void Start()
	{
		Collider[] colliders	= this.transform.GetComponentsInChildren<Collider>();

		foreach (Collider col in colliders)
		{
			if (col.rigidbody)
				continue;

			Rigidbody r = col.gameObject.AddComponent<Rigidbody>();
			r.isKinematic = true;

			if (!col.enabled)
			{
				col.enabled = true;						
				col.enabled = false;
			}
		}
	}
}
