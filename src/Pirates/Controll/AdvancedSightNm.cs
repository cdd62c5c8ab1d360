/*
 * Aims a separate sight camera while sight mode is on. The camera's base angles get a sway offset
 * plus a joystick offset that is kept inside fixed bounds. The field of view eases toward a
 * pinch-zoom target. Joystick, sight-mode and zoom values arrive through message handlers
 * registered in Awake and Start. Independently of sight mode, a raycast of up to 130 units along
 * the sight camera sends ISeeYou to hit objects whose collider material name contains "Enemy".
 * SightHitPoint gives other code the current aim point.
 */
using System;

using System.Collections;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using static Obvobex.AGUI.Message.Manager;
using Pirates.Tool;
using UnityEngine;

/// <summary>
/// Subclass outside the namespace with no members of its own.
/// </summary>
public class AdvancedSight : Pirates.Controll.AdvancedSightNm{
	public AdvancedSight(){}
}
namespace Pirates.Controll
{

	public class AdvancedSightNm : MonoBehaviour
	{	
		public static AdvancedSightNm Instanse {get; private set;}
		const string _ISeeYou = "ISeeYou";
		const string _Enemy = "Enemy";
		/// <summary>
		/// Exclusive limits on the absolute x and y of the accumulated joystick angle offset.
		/// </summary>
		public Vector2 freedomJoystic;
		/// <summary>
		/// Field-of-view range the pinch value maps onto: x at pinch 1, y at pinch 0.
		/// </summary>
		public Vector2 freedomZoom;
		public float speed;


		private float  zoom;
		
		private Vector3 pointSight;
		private Ray r;
		private RaycastHit hit;
		private Vector2 joysticDelta;
		private float _nextRaycastIseeYouTime;

		private Transform camTrans;
		private float lastDistance = 20;
		private Vector3 lastHitPoint;
		private Vector3 DeltaSight {
			get{
				// Pitch sways ±0.5° at twice the rate of a ±2° yaw, all scaled by hindranceSight;
				// 0 removes the sway.
				return new Vector3(Mathf.Sin(Time.time*2)*0.5f, Mathf.Sin (Time.time)*2, 0)*hindranceSight;	
			}
		}
		public float hindranceSight = 1;
		private Camera SightCamera{
			get{return SceneResourseNm.Instanse.SightCamera;}
		}
		private void Awake(){
			Instanse = this;

			UIMessages.Sight.ChangeSightJoysticReg (this, new AllInOne<Vector2>(OnChangeJoystick));

			// Replaces any inspector value for speed.
			speed = 0.5f;
		}

		IEnumerator Start(){

			UIMessages.Sight.SightChangeStateReg (this,new AllInOne<bool>(OnChangeSightMode));

			UIMessages.GUI.TwoFingersZoomRegister (this,new AllInOne<float>(OnTwoFingersZoom));

			// Base angles captured before any offset; restored whenever sight mode is set off.
			pointSight = SightCamera.transform.localEulerAngles;

			// hindranceSight keeps its default of 1 until one frame has passed.
			yield return null;

			hindranceSight = SceneResourseNm.Instanse.GetHindranceSight();
		}

		void Update(){
			if(SightMode){
				if(camTrans ==null){camTrans = SightCamera.transform;}
				
				// Joystick x turns yaw and y, negated, turns pitch. Example: delta (1,0), speed
				// 0.5, deltaTime 0.02 gives 0.5*0.02*200 = 2°, so the step is (0,2,0).
				JoysticIndex += new Vector3(joysticDelta.y * -1,joysticDelta.x, 0 )* speed*Time.deltaTime*200;
				
				camTrans.localEulerAngles = pointSight+DeltaSight+ JoysticIndex;			
				if (IsChangeZoom) {
					SoftCameraZoom();	
				}
				// Stored for the miss fallback in SightHitPoint; refreshed only while sight mode
				// is on.
				r = new Ray(SightCamera.transform.position,SightCameraDirection);
			}
			
			// The 0.1 s cooldown is set only on a hit, so misses retry every frame.
			if(_nextRaycastIseeYouTime<Time.realtimeSinceStartup){
				
				if(Physics.Raycast(SightCamera.transform.position,SightCameraDirection, out hit,130)){
					_nextRaycastIseeYouTime = Time.realtimeSinceStartup+0.1f;
					Debug.DrawLine(SightCamera.transform.position,hit.point,Color.red,0.1f);
					if(hit.collider.material.name.Contains(_Enemy)){
						// Receivers without an ISeeYou method are ignored.
						hit.transform.gameObject.SendMessage(_ISeeYou,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}

		void OnChangeSightMode(bool sightOn)
		{
			SightMode = sightOn;
		}

		void OnChangeJoystick(Vector2 delta)
		{
			joysticDelta = delta;
		}

		public Vector3 SightHitPoint {
			get{
				if(Physics.Raycast(SightCamera.transform.position,SightCameraDirection, out hit,130)){
					lastHitPoint = hit.point;
					lastDistance = Vector3.Distance(SightCamera.transform.position,hit.point);
				}else{
					// On a miss, returns the point along r at the last hit distance (initially
					// 20).
					lastHitPoint = r.GetPoint(lastDistance);
				}
				return lastHitPoint;
			}
		}

		void OnTwoFingersZoom(float zoom)
		{
			// Example: freedomZoom (20,60) and pinch 0.25 give Lerp(20,60,0.75) = 50.
			this.zoom  = Mathf.Lerp(freedomZoom.x,freedomZoom.y, 1-zoom);
		}

		void SoftCameraZoom()
		{
			SightCamera.fieldOfView = Mathf.LerpAngle(SightCamera.fieldOfView,zoom,Time.deltaTime*3);
		}
		bool IsChangeZoom {
			get{
				// Zoom easing stops once the field of view is within 0.1° of the target.
				return Mathf.Abs(SightCamera.fieldOfView - zoom) > 0.1;

			}
		}

		Vector3 SightCameraDirection {
			get
			{
				return 	SightCamera.transform.TransformDirection(Vector3.forward);
			}
		}
		
		bool sightMode;
		bool SightMode {
			get
			{
				return sightMode;
			}
			set {
				
				// Cameras and HUD switch only on an actual change, but the off branch below runs
				// on every false assignment.
				if(sightMode != value){sightMode = value;ChangeSightMode(sightMode);}
				if(!value)
				{
					SightCamera.transform.localEulerAngles = pointSight;
					// The offset is cleared on exit only when one of these FSM conditions holds;
					// otherwise it carries into the next sight session.
					if(FSMCore.GetStateCondition(FSMStates.BonusShoot_MiniGun_OFF)){joysticIndex = Vector3.zero;}
					if(FSMCore.GetStateCondition(FSMStates.BonusShoot_Tripple_ON)) {joysticIndex = Vector3.zero;}
				}
			}
		}
		void ChangeSightMode(bool active)
		{
			SceneResourseNm.Instanse.GameCamera.enabled = !active;
			SightCamera.enabled = active;
			
			SceneResourseNm.Instanse.SightHUDState = active;
		}

		Vector3 joysticIndex;
		Vector3 JoysticIndex {
			get{
				
				return joysticIndex;
			}
			set{
				// A step is dropped whole if either axis would reach its limit. Example: limits
				// (30,45), offset (29,0), step (2,1): x would be 31, so nothing changes.
				if(CheckRoate(value.x,freedomJoystic.x) && CheckRoate(value.y,freedomJoystic.y)){
					joysticIndex = value;
				}
			}
		}
		
		bool CheckRoate(float deltaValue, float freedom)
		{
			return Mathf.Abs(deltaValue)<freedom;
		}
	
	}
}
