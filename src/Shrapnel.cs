/*
 * Splits a fired ball into smallBallsCount smaller balls. Each one leaves from the parent's
 * sampled pose with a random angular scatter and the parent's speed.
 */
using UnityEngine;
using System.Collections;

public class Shrapnel : MonoBehaviour {

	public GameObject smallBallPrefab;
	
	public float waitBeforeNextShot = 0.2f;
	
	public int smallBallsCount = 2;
	
	public float scatterRadius = 5.0f;
	
	private IEnumerator Start () 
	{
		// Position, rotation and velocity are sampled after one frame and one physics step. Every
		// small ball uses these samples, not the parent's later state.
		yield return null;
		yield return new WaitForFixedUpdate();
		
		Vector3 pos = transform.position;
		Quaternion rot = transform.rotation;
		Vector3 vel = rigidbody.velocity;
		
		yield return new WaitForSeconds(waitBeforeNextShot);
		
		for (int i = 0; i < smallBallsCount; i++)
		{
			Shot(pos, rot, vel);
			yield return new WaitForSeconds(Random.Range(0.0f, waitBeforeNextShot));
		}
	}
	
	private void Shot(Vector3 pos, Quaternion rot, Vector3 vel)
	{
		GameObject newBall = (GameObject)Instantiate(smallBallPrefab, pos, rot 
			* Quaternion.Euler(Random.Range(-scatterRadius, scatterRadius), Random.Range(-scatterRadius, scatterRadius), Random.Range(-scatterRadius, scatterRadius)));
		// An impulse of speed × mass changes velocity by exactly the parent's speed, whatever the
		// small ball's mass. Each small ball is destroyed after 5 seconds.
		newBall.rigidbody.AddRelativeForce(Vector3.forward * (vel.magnitude * newBall.rigidbody.mass), ForceMode.Impulse);

		Destroy(newBall, 5.0f);
	}

}
