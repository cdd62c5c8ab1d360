/*
 * Lets an object catch fire and burn down its DeathObject children. Start subscribes InFire to
 * cannon-ball fire messages. An area fire within range, contact with a FireBallController or
 * contact with a burning FiredObject calls StartBurning, which drops that subscription, shows a
 * fire effect and starts the Burn coroutine. Each frame Burn drains life from the DeathObjects,
 * breaks joints below a threshold and spreads fire to listed objects after their delays. Once no
 * DeathObjects remain, it releases the fire effect and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.FSM;
using static Obvobex.AGUI.Message.Manager;

[RequireComponent (typeof (DeathObject))]
[PrefabsInspector(typeof(FiredObject), "TORREDOR/Inspectors/Open/Burning object Inspector", "TORREDOR/Inspectors/Add Burning Component", "Burning")]
public class FiredObject : MonoBehaviour {

	public bool canBurn = true;
	public float additionalFirePower = 1f;
	public float breakJointsWhenLifeLess = 2f;
	public float shakeInFire = 0f;
	
	[HideInInspector]
	public bool isOnFire = false;
	[HideInInspector]
	public float currentFirePower = 0f;
	public bool breakJointsInParentToo;
	
	public ParticleSystem fireEmitter;
	public bool activateFireEmitterChildrensToo;
	
	private Transform	_transform;
	private GameObject	_fire;
	
	/// <summary>
	/// Built once per touching GameObject, so Stay and Enter reuse the same CachedCollision each
	/// frame.
	/// </summary>
	private Dictionary<GameObject, DeathObject.CachedCollision> _collisions = new Dictionary<GameObject, DeathObject.CachedCollision>();
	
	public static Material BurnMaterial
	{
		get
		{
			// The material is loaded and cloned on first use, then shared by every FiredObject.
			if (!_burnMaterial)
			{
				_burnMaterial = Instantiate(Resources.Load("FX/blocks_fire", typeof(Material)) as Material) as Material;
			}
			
			return _burnMaterial;
		}
	}
	
	private static Material _burnMaterial;
	
	void Start()
	{
		UIMessages.CannonBall.InFireRegister(this, InFire, false);
		_transform = transform;
		
		if (fireEmitter)
		{
			// The emitter is hidden until burning starts.
			fireEmitter.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		UIMessages.CannonBall.InFireRegister(this, InFire, true);
		
		// While the loading scene state holds, cleanup is skipped, so no fire effect is detached
		// or spawned during scene teardown.
		if (FSMCore.GetStateCondition(FSM2VisualStudio.LOADING.LoadingScene))
		{
			return;
		}
		
		DestroyFire();
	}
	
	void OnCollisionStay(Collision collision)
	{
		// Checking on Stay as well as Enter lets an object ignite when a partner it already
		// touches catches fire later.
		if (canBurn && !isOnFire)
		{
            DeathObject.CachedCollision collisions;

            if (!_collisions.TryGetValue(collision.gameObject, out collisions))
            {
                collisions = new DeathObject.CachedCollision(collision, true);
                _collisions.Add(collision.gameObject, collisions);
            }
			
			// A fireball takes priority. Otherwise the power comes from the other object's current
			// burn power, but only while that object burns.
			if (collisions.fireBallController != null)
			{
				StartBurning(collisions.fireBallController.firePower);
			}
			else if (collisions.otherFire != null && collisions.otherFire.isOnFire)
			{
				StartBurning(collisions.otherFire.currentFirePower);
			}
		}
	}
			
	void OnCollisionEnter(Collision collision)
	{
		if (canBurn && !isOnFire)
		{
            DeathObject.CachedCollision collisions;

            if (!_collisions.TryGetValue(collision.gameObject, out collisions))
            {
                collisions = new DeathObject.CachedCollision(collision, true);
                _collisions.Add(collision.gameObject, collisions);
            }
			
			if (collisions.fireBallController != null)
			{
				StartBurning(collisions.fireBallController.firePower);
			}
			else if (collisions.otherFire != null && collisions.otherFire.isOnFire)
			{
				StartBurning(collisions.otherFire.currentFirePower);
			}
		}
	}
			
	private void InFire(Vector3 position, float fireRadius, float firePower, GameObject firePrefab)
	{
		if (!canBurn)
		{
			return;
		}
		
		
		// The distance must be strictly less than the radius: with radius 3, an object exactly 3
		// units away does not ignite.
		if (Vector3.Distance(_transform.position, position) < fireRadius)
		{
			StartBurning(firePower, firePrefab);
		}
	}
	
	public void StartBurning(float firePower, GameObject firePrefab = null)
	{
		if (!canBurn)
		{
			return;
		}
		
		// This method does not check isOnFire itself; the collision handlers do.
		UIMessages.CannonBall.InFireRegister(this, InFire, true);
		// With no emitter and no prefab, no visual fire appears but the burn still runs.
		if (fireEmitter == null)
		{
			if (firePrefab != null)
			{
                _fire = Instantiate(firePrefab, _transform.position, _transform.rotation) as GameObject;
			}
		}
		else
		{
			fireEmitter.gameObject.SetActive(true);
			
			fireEmitter.gameObject.SetActive(true);
			fireEmitter.Play(activateFireEmitterChildrensToo);
		}
		
		// The effective drain rate is the incoming power times additionalFirePower, e.g. 2 × 1.5 =
		// 3 life per second.
		StartCoroutine("Burn", firePower * additionalFirePower);
	}
	
	private void DestroyFire()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		
		
		// Emission stops and the object is destroyed after 3 s so live particles can fade out.
		if (_fire)
		{
			foreach (ParticleEmitter pe in _fire.GetComponentsInChildren<ParticleEmitter>())
			{
				pe.emit = false;
			}
            Destroy(_fire.gameObject, 3f);
		}
		else if (fireEmitter)
		{
			fireEmitter.gameObject.SetActive(true);
			
			var fireEmitter_cache = fireEmitter;

			// A parentless emitter is copied so that the effect survives the burning object;
			// DontSave keeps the copy out of saved scenes.
			if (fireEmitter_cache.transform.parent == null)
            {
                var fireEmitterObject =  Instantiate(fireEmitter.gameObject, transform.position, Quaternion.identity) as GameObject;
                fireEmitterObject.hideFlags = HideFlags.DontSave;
                fireEmitter_cache = fireEmitterObject.GetComponent<ParticleSystem>();
            }
			
			// Detaching the effect lets it outlive the destroyed object, and turning looping off
			// lets it finish, after which it is destroyed once its remaining duration has passed.
			fireEmitter_cache.transform.parent = null;
			
			ParticleSystem[] pss = fireEmitter_cache.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem ps in pss)
			{
				ps.loop = false;
			}
			
			Destroy(fireEmitter_cache.gameObject, fireEmitter_cache.duration - fireEmitter_cache.time);
		}
	}
	
	IEnumerator AddImpulse()
	{
		while(true)
		{
			// Every 0.2 to 0.5 s a push of size shakeInFire in a random direction is applied,
			// until the object is destroyed.
			yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));
			if (rigidbody)
			{
				rigidbody.AddForce(Random.onUnitSphere * shakeInFire, ForceMode.Impulse);
			}
		}
	}
	
	[System.Serializable]
	public class AdditionalObjects
	{
		public FiredObject	firedObject;
		/// <summary>
		/// This is a class, so decrementing it in Burn changes the stored entry and the countdown
		/// persists across frames.
		/// </summary>
		public float		burnAfterTime;
	}
	
	public AdditionalObjects[] additionalObjectsToBurn;
	
	IEnumerator Burn(float firePower)
	{
		currentFirePower = firePower;
		isOnFire = true;
		
		// Waiting one frame lets the burn setup settle before children are collected.
		yield return null;
		
		DeathObject[] deathObjects = GetComponentsInChildren<DeathObject>();
		int count = deathObjects.Length;
		// With no DeathObjects the object stays marked as on fire but nothing burns.
		if (count == 0)
		{
			yield break;
		}
		
		if (renderer)
		{
			renderer.material = BurnMaterial;
		}
		
		if (shakeInFire > 0f)
		{
			StartCoroutine("AddImpulse");
		}			
		
		
		int addCount = additionalObjectsToBurn != null ? additionalObjectsToBurn.Length : 0;
		Rigidbody rb = rigidbody;
		while (true)
		{
			if (rb)
			{
				UIMessages.GameState.ActiveBodyAdd(rb);
			}
			
			if (additionalObjectsToBurn != null)
			{
				for (int i = 0; i < addCount; i++)
				{
					AdditionalObjects fired = additionalObjectsToBurn[i];
					if (fired.firedObject != null && fired.firedObject.gameObject)
					{
						if (!fired.firedObject.isOnFire && fired.firedObject.canBurn)
						{
							// With a delay of 0.5 at 60 fps, fire spreads after about 30 frames.
							fired.burnAfterTime -= Time.deltaTime;
							if (fired.burnAfterTime < 0f)
							{
								fired.firedObject.StartBurning(currentFirePower);
							}
						}
					}
				}
			}
			
			for (int i = 0; i < count; i++)
			{
				DeathObject deathObj = deathObjects[i];
				if (deathObj == null || deathObj.gameObject == null)
				{
					// A destroyed entry is removed, and i-- revisits the same index, which now
					// holds the next element.
					List<DeathObject> dol =  new List<DeathObject>(deathObjects);
					dol.Remove(deathObj);
					deathObjects = dol.ToArray();
					
					count--;
					i--;
					
				}
				else 
				{						
					// With power 3 at 60 fps, each frame removes 0.05 life, so life 10 lasts about
					// 3.3 s.
					deathObj.life -= firePower * Time.deltaTime;
					deathObj.CheckLife();
					
					// This re-runs every frame while life stays below the threshold.
					if (deathObj.life < breakJointsWhenLifeLess)
					{
						deathObj.BreakJoints(breakJointsInParentToo);
					}
				}
			}
			yield return null;
			
			// The array shrinks only in the loop above, so the cleanup runs one frame after the
			// last child disappears.
			if (deathObjects.Length == 0)
			{
				DestroyFire();
				Destroy(gameObject);
				yield break;
			}
		}
	}
}
