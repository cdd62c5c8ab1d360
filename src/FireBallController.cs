/*
 * Carries fire settings; FiredObject reads firePower from it on contact.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FireBallController : MonoBehaviour
{
	public GameObject firePrefab;
	
	public float fireRadius = 3f;
	public float firePower = 1f;
	
	
	void Start ()
	{
	
	}
	
}
