/*
 * At Start, applies a relative forward force to every child rigidbody except this object's own.
 * The force equals Rigidbody.velocity.magnitude.
 */
using UnityEngine;
using Obvobex.Vizio;

public class TripleCannonMover : MonoBehaviourExtended
{
	private void Start()
	{
		Rigidbody[] rigids = base.GetComponentsInChildren<Rigidbody>();
		for (int i = 0, leng = rigids.Length; i < leng; i++)
		{
			Rigidbody obj = rigids[i];
			if (obj == rigidbody)
			{
				continue;
			}
			obj.AddRelativeForce(0f, 0f, Rigidbody.velocity.magnitude);	
		}
	}
}
