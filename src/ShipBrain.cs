/*
 * Runs the player ship. After the first frame it subscribes to sight and shot messages and seats
 * one pirate model per level ball in named slots under the ship. Each LateUpdate switches the ship
 * between its stay and move states from the ray anchor's movement. OnFire plays effects, then
 * removes the pirate in slot 0 and pulls the next one forward, except on bonus shots. Clear,
 * registered with the message Manager, halts this work.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Obvobex.AGUI;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.Vizio.Runtime;
using Pirates;
using static UIMessages;
using UnityEngine;
using Manager = Obvobex.AGUI.Message.Manager;

public class ShipBrain : MonoBehaviour
{
	public Transform rayAnchor;
	public ParticleSystem shotFx;
	
	public GameObject gunShotSound;
	public AudioClip aimOnSound;

	private Transform _transform;
	
	private Vector3 _lastPos;

	private const string _str_CameraLimit = "CAMERA/LIMIT REACHED";

	public float limitDistance = 5f;

	public FSMStates onShipMoveState;

	/// <summary>
	/// Pairs a ball type with the pirate prefab seated for that ball. Keep at most one entry per
	/// type, because SingleOrDefault throws on two matches.
	/// </summary>
	[Serializable]
	public class Pirate
	{
		public CannonBall.Type type;
		public GameObject source;
	}

	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame();
		Manager.OnClearListenersRegister(Clear);
		FSMCore.SetStateOn(FSMStates.SHIP_STAY, gameObject);
        _transform = rayAnchor;
        Sight.SightShootReg(this, OnFire);
        Manager.MessageRegister<int, Vector3,bool>(this, Name.Shoot_BonusAdditionalShoot.ConvertToString(), OnFire);
        Sight.SightChangeStateReg(this, OnSightOn);
		int i = 0;
        // Each level ball gets one slot, in LevelBalls order. i advances even when a slot or
        // prefab is missing, so slot i always matches ball i and may stay null or empty.
        piratesPositions = new Transform[Pirates.Tool.SceneResourseNm.Instanse.LevelBalls.Count];
        foreach (var VARIABLE in Pirates.Tool.SceneResourseNm.Instanse.LevelBalls)
        {
	        piratesPositions[i] = transform.Find("ShipHolder/Ship_test/pirate_" + i);
	        Transform currentTransform = piratesPositions[i++];
            if (currentTransform == null)
                continue;
            GameObject source = pirates.SingleOrDefault(t => t.type == VARIABLE.ballType)?.source;
            if (source == null)
                continue;
            
            GameObject pirate = Instantiate(source, currentTransform.position, currentTransform.rotation) as GameObject;
            pirate.transform.localScale = Vector3.one * 0.54f;
            pirate.transform.parent = currentTransform;
            pirate.gameObject.layer = 11;
        }
	}
	
   

    void OnDisable()
    {
        Manager.OnCLearListenersUnregister(Clear);
    }
   
	/// <summary>
	/// Sets _levelClosed so LateUpdate stops, and stops every coroutine here, including CloseAim
	/// and a running АццкиеПляски. The gameObject check skips a destroyed object.
	/// </summary>
	void Clear ()
	{
		if (gameObject)
		{
			_levelClosed = true;
			StopAllCoroutines();
		}
	}

	private void OnSightOn(bool on)
	{
		// The aim sound follows the music setting, while the shot sounds follow the sound setting.
		if (on && UIMessages.AudioSetting.music)
			audio.PlayOneShot (aimOnSound);
		if (!on)
		{
			StartCoroutine("CloseAim");
		}
	}

	IEnumerator CloseAim()
	{
		yield return null;
		FSMCore.SetStateOn(FSMStates.AIM_OFF, this);
	}
	
	bool _levelClosed;

	private void LateUpdate ()
    {
        if (_transform == null)
			return;
        if (! Application.isPlaying || _levelClosed)
            return;

        // _lastPos is written only when the anchor moved. So any frame without movement switches
        // STAY back on, and the ray below is cast only while moving.
        if (_lastPos == _transform.position)
        {
			if (!FSMCore.GetStateCondition(FSMStates.SHIP_STAY))
			{
        		FSMCore.SetStateOn(FSM2VisualStudio.SHIP.STAY, gameObject);
				onShipMoveState = FSM2VisualStudio.SHIP.STAY;
			}
			return;
        }
		
		if (AudioSetting.sound)
		{
			if (!FSMCore.GetStateCondition(FSMStates.SHIP_MOVE))
			{
				FSMCore.SetStateOn(FSMStates.SHIP_MOVE, gameObject);
				onShipMoveState = FSM2VisualStudio.SHIP.MOVE;
			}
		}

		_lastPos = _transform.position;
		
		RaycastHit hit;
		// 1 << 10 limits the ray to layer 10. It starts one unit above the anchor and runs
		// limitDistance along the anchor's forward.
		if (Physics.Raycast(_transform.position + Vector3.up, _transform.forward, out hit, limitDistance, 1 << 10))
	    {
	        MessageManager.SendMsg(_str_CameraLimit);
	    }
	}

	private int shotIndex;

	/// <summary>
	/// index only reaches GunShootSound. Muzzle effects need shotFx, sound on and the MGUN bonus
	/// state off.
	/// </summary>
	private void OnFire(int index, Vector3 targetPoint, bool bonus)
	{
		ParticleSystem shotFxObject = null;
        if (shotFx && AudioSetting.sound)
        {
			if (_shotFxTransform == null)
				_shotFxTransform = shotFx.transform;

			if (!FSMCore.GetStateCondition(FSM2VisualStudio.BonusShoot.MGUN.ON))
			{
	            shotFxObject = (Instantiate(shotFx.gameObject, _shotFxTransform.position, _shotFxTransform.rotation) as GameObject).GetComponent<ParticleSystem>();
	            shotFxObject.Play(playWithChildren);
	            Destroy(shotFxObject.gameObject, 3f);
			}
        }
		GunShootSound(index);

		if (bonus)
			return;
		
		// Uses a post-increment. With 4 slots, shots one to three pull in the pirates from slots
		// 1, 2 and 3. The fourth shot compares 3 < 3, fails, and leaves shotIndex at 4.
		if(piratesPositions[0].childCount >0)
			Destroy(piratesPositions[0].GetChild(0).gameObject);

		if(shotIndex++ < (piratesPositions.Length-1))
		{
			Transform currentObject = null;
			
			currentObject = piratesPositions[shotIndex];
			if (currentObject)
				currentObject = currentObject.GetChild(0);
			
			if (currentObject == null)
				return;
			
			currentObject.position = piratesPositions[0].position;
			currentObject.rotation = piratesPositions[0].rotation;
			currentObject.parent = piratesPositions[0];
		}
	} 
	
	public Transform[] piratesPositions;

	public Pirate[] pirates;

	private Transform _shotFxTransform;
	
	private int _shotFxCount;

	public Transform currentPirate;

	public bool playWithChildren = true;
	
	/// <summary>
	/// Loops while shotIndex is below the slot count and gives 5000 points per remaining pirate.
	/// Example: 4 slots after one shot (shotIndex 1). The first pass scores slot 0's pirate, then
	/// moves slot 2's forward and scores it. The next pass does the same for slot 3, and the last
	/// pass only raises shotIndex to 4. That gives three rewards.
	/// </summary>
	IEnumerator АццкиеПляски()
	{
		Manager.MessageCall(this,Name.StateVictory.ConvertToString());
		yield return new WaitForSeconds(.5f);
		bool first = true;
		while(shotIndex < piratesPositions.Length)
		{
			yield return new WaitForSeconds(.5f);
			if(first)
			{
				Manager.MessageCall(this,Name.OnSaveBalls.ConvertToString());
				first = false;
				piratesPositions[0].GetComponentInChildren<Animation>().Play();
				ParticleSystem ps = piratesPositions[0].GetComponentInChildren<ParticleSystem>();
				ps.Play(true);
				Destroy(ps.gameObject,1);
				
				if(AudioSetting.sound)
					audio.PlayOneShot(piratesPositions[0].GetChild(0).audio.clip);
				
				currentPirate = piratesPositions[0].GetChild(0);
				Destroy(currentPirate.gameObject,.5f);
				UIMessages.GUI.GameScore(transform.position, 5000, 1);
				ReawardForSaveBalls();
				yield return new WaitForSeconds(2);		
			}
			if(shotIndex++ < (piratesPositions.Length-1))
			{
				Transform currentObject = null;
			
				currentObject = piratesPositions[shotIndex];
				if (currentObject)
					currentObject = currentObject.GetChild(0);
			
				if (currentObject != null)
				{
					
					currentObject.position = piratesPositions[0].position;
					currentObject.rotation = piratesPositions[0].rotation;
					currentObject.parent = piratesPositions[0];
					
					piratesPositions[0].GetComponentInChildren<Animation>().Play();
					
					GameObject firework = Instantiate(piratesPositions[0].GetComponentInChildren<ParticleSystem>().gameObject,piratesPositions[0].position,Quaternion.identity) as GameObject;
					ParticleSystem ps = firework.GetComponent<ParticleSystem>();
					ps.transform.parent = null;
					ps.Play(true);
					Destroy(ps.gameObject,1);
					
					if(AudioSetting.sound)
						audio.PlayOneShot(currentObject.audio.clip);
					
					Destroy(currentObject.gameObject,.5f);
					currentPirate = currentObject;
					UIMessages.GUI.GameScore(transform.position, 5000, 1);
					ReawardForSaveBalls();
				}
			}
			yield return new WaitForSeconds(2);	
			// Pirates are destroyed after 0.5 seconds, so this only removes a child still left in
			// slot 0 after the 2-second wait.
			if(piratesPositions[0].childCount >0)
				Destroy(piratesPositions[0].GetChild(0).gameObject);
		}
	}

    /// <summary>
    /// Reports a saved pirate as 5000-point damage of type isSaveBall through the message Manager.
    /// This comes on top of the GameScore call made beside it.
    /// </summary>
    private void ReawardForSaveBalls()
    {
        var damage = new ObjectDamageInfo()
                         {
                             score = 5000,
                             typeObject = DeathObject.ScoreType.isSaveBall
                         };
        Manager.MessageCall(this, DamageObserverCmd.OnObjectDamage.ToString(), damage);
    }

	private void GunShootSound (int index)
	{
		if ((gunShotSound) && AudioSetting.sound)
			audio.PlayOneShot (gunShotSound.audio.clip);
	}
}
