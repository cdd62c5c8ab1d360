// File: HarpoonBall.cs
using UnityEngine;

// <summary>
// Special-purpose cannon ball for emulating harpoon-like behavior.
// Sticks into targets and is destroyed after a few seconds.
// </summary>
public class HarpoonBall : CannonBall {
	
	// Called when the cannonball hit something
	void OnCollisionEnter( Collision collision ) {
		OnHit( collision );
	}
	
	// This function is called too!
	void OnCollisionStay( Collision collisionInfo ) {
		OnHit( collisionInfo );
	}
	
	// Hit something, stick into it, then detach
	void OnHit( Collision collision ) {
		// What did we hit?
		GameObject obj = collision.collider.gameObject;
		
		// Stick to anything but cannons (layer 4)
		if ( obj.layer != 4 ) {
			// Attach to the object hit
			transform.parent = collision.gameObject.transform;
			
			// Kill the ball, so it won't move anymore
			Destroy( rigidbody );
		
		}
		else {
			// Cannon! Go through one of those
			rigidbody.useGravity = true;
		}
		
		// Destroy trail renderer to prevent artifacts from showing
		Destroy( GetComponentInChildren<TrailRenderer>() );
		
		// Remove script, so object won't call OnHit again
		Destroy( this );
	}
	
	void Start() {
		// Give some forward velocity
		rigidbody.AddRelativeForce( new Vector3( 0, 0, 25 * rigidbody.mass ), ForceMode.Impulse );
		
		// Destroy after some time
		Destroy( this.gameObject, 3 );
	}
	
}
