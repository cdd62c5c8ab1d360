/*
 * Turns damage messages into floating numbers. Each hit waits waitBeforeDrawing, plays the score
 * sound if sound is on, takes a colour-coded label from the shared pool and, within a cap on white
 * scores, records it for movement. Update lifts recorded labels from their hit points through the
 * game or sight camera onto the GUI camera. After timeLife the pool hides the label and its record
 * is dropped.
 */
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Pirates.Tool;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pirates.GUIComponent
{
	public class DrawDamageLabelNm : MonoBehaviour
	{

		/// <summary>
		/// Movement record for one label: the hit point rises in world space while a small random
		/// drift builds up on screen.
		/// </summary>
		private class WorldToGuiObjects
		{
			public Vector3 positionPoint;// позиция попадания
			public GameObject labelObject;   //объект ввиде "прямоугольник с тестом = скор        
			public int score;
			private Vector3 randomPosDelta ;
			private Vector3 addDeltaPos = new Vector3(0,0,0);
			private float _speed;

			public WorldToGuiObjects(Vector3 positionPoint, GameObject labelObject, int score, float timeLife)
			{
				this.score = score;
				this.positionPoint = positionPoint;
				this.labelObject = labelObject;
				// For a nonzero score the two factors cancel, leaving a random speed between 1 and
				// 2. For score 500: 0.5 × 1.5 / 5 = 0.15, and multiplying by 5 / 0.5 = 10 gives
				// 1.5.
				_speed = (score* 0.001f) * UnityEngine.Random.Range(1f,2f) / 5f;
				float tooFarQuot =   5 / (score* 0.001f);
				_speed *=tooFarQuot;
				// The drift per second is up to 0.04 left or right and 0 to 0.04 upward.
				randomPosDelta = new Vector3(UnityEngine.Random.Range(-1f,1f), UnityEngine.Random.Range(0f,1f), 0)/25;
			}
			public void UpdateLabelPosition(Camera GameCamera, Camera GuiCamera, float zPos)
			{
				positionPoint = positionPoint + Vector3.up * _speed * Time.deltaTime;
				// The risen point becomes viewport coordinates of the game camera and is mapped
				// back out through the GUI camera, so the label follows the hit on screen.
				Vector3 position = GameCamera.WorldToViewportPoint(positionPoint);
				Vector3 vector = GuiCamera.ViewportToWorldPoint(position);
				
				addDeltaPos += randomPosDelta * Time.deltaTime;
				labelObject.transform.position = vector + addDeltaPos;
				// Local z is set to 1 plus the per-label offset, so overlapping labels sit at
				// distinct depths.
				labelObject.transform.localPosition = new Vector3(labelObject.transform.localPosition.x, labelObject.transform.localPosition.y, 1 + zPos) + addDeltaPos;
			}
		}		
				private List<WorldToGuiObjects> dmgLabels;
		private List<WorldToGuiObjects> DmgLabels
		{ 									
			get
			{

				if (dmgLabels == null)
				{
					dmgLabels = new List<WorldToGuiObjects>();
				}
				return dmgLabels;
			}
		}

		private static string _l_position = "position";
		private static string _l_damage = "damage";
		private static string _l_scoreType = "scoreType";

		public GameObject labelPrefab;
		public GameObject soundToDestroyPrefab;

		private DamageLabelManager labelManager;
		private bool sightState;
		private AudioClip scoreSound;
		private AccessGUIScript accessGui;
		
		public float timeLife = 1.2f;
		public float waitBeforeDrawing = 0.25f;
		
	#region start
		void Awake()
		{
			accessGui = GetComponent<AccessGUIScript>();
			UIMessages.GUI.DrawGameScoreLabelRegister(this, DrawDamageLabel, false);
			UIMessages.Sight.SightChangeStateReg(this, (state) => sightState = state, false);
			
			// The sound is the clip of the prefab's AudioSource, so the prefab must carry one.
			scoreSound = soundToDestroyPrefab.GetComponent<AudioSource>().audio.clip;

			Manager.MessageRegister(
				this,
				Obvobex.AGUI.Message.Name.SceneManager_BeforeLoadNewScene.ConvertToString(),
				ClearDamageLabels
				);
			
		}
		
		private void ClearDamageLabels()
		{
			this.StartCoroutine(DeactivateCorotine());
		}
		
		/// <summary>
		/// Hides every pooled label, then at end of frame stops all coroutines on this component,
		/// which cancels delayed draws and pending removals.
		/// </summary>
		private IEnumerator DeactivateCorotine()
		{
			labelManager.DeactivateAllLabels();
			yield return new WaitForEndOfFrame();
			StopAllCoroutines();
		}
		
		/// <summary>
		/// The pool is fetched only at the end of the first frame, so labelManager is null until
		/// then.
		/// </summary>
		private IEnumerator Start()
		{
			yield return new WaitForEndOfFrame();            
			labelManager = DamageLabelManager.GetInstance(labelPrefab, accessGui);
		}
		#endregion

		private void Update()
		{
			UpdateLabelPos();
		}

		private void UpdateLabelPos()
		{
			if (DmgLabels.Count <= 0) return;
			
			// Depth offsets follow score order. With 4 labels step is 0.25, and because i grows
			// before use the highest score gets 0.5, then 0.75, 1.0 and 1.25.
			float step = 1f / DmgLabels.Count;
			float i = step;

			foreach (var dmgLabel in DmgLabels.OrderByDescending((c)=>c.score))
			{
				i += step;
				if (dmgLabel.labelObject == null) continue;
				Camera cam = sightState ?
					SceneResourseNm.Instanse.SightCamera :
					SceneResourseNm.Instanse.GameCamera;
				
				dmgLabel.UpdateLabelPosition(cam, SceneResourseNm.Instanse.GuiCamera, i); 
				
			}
		}

		public void DestroyMoveLabel(GameObject label)
		{	
			if(DmgLabels.Exists(c => c.labelObject == label))
			{
				DmgLabels.Remove(DmgLabels.Find(c => c.labelObject == label));
			}		
		}

		#region Draw Methods
		 
		private void DrawDamageLabel(Vector3 position, int damage, int scoreType)
		{
			Dictionary<string, object> proptys = new Dictionary<string, object>();
			proptys.Add(_l_position,position);
			proptys.Add(_l_damage,damage);
			proptys.Add(_l_scoreType,scoreType);			

			StartCoroutine(DrawDamageLabelDelayed(proptys));
		}
		
		private int maxActivScore = int.MinValue;
		private int MaxActivScore
		{
			get
			{
				// int.MinValue marks the limit as not yet read, so the scene value is fetched once
				// on first use.
				if (maxActivScore == int.MinValue)
				{
					maxActivScore = SceneResourseNm.Instanse.MaxActiveScore; 
				}
				return maxActivScore;
			}
		}
		
		private IEnumerator DrawDamageLabelDelayed(Dictionary<string, object> data)
		{
			
			yield return new WaitForSeconds(waitBeforeDrawing);

			Vector3 position = (Vector3)data[_l_position];
			int damage = (int)data[_l_damage];
			int scoreType = (int)data[_l_scoreType];
			
			if (FSMCore.GetStateCondition(FSMStates.SOUND_ON))
			{
				audio.PlayOneShot(scoreSound);
			}
			
			Color selectedColor = Color.white;
			switch (scoreType)
			{
				case 1:
					selectedColor = Color.red;
					break;
				case 2:
					selectedColor = Color.yellow;
					break;
			}
			GameObject label = labelManager.GetNewLabel(damage, selectedColor);
			// && binds tighter than ||, so red and yellow scores are always tracked, while white
			// ones are tracked only while fewer than MaxActivScore records exist. An untracked
			// label is still shown and timed out, but Update never moves it.
			if (DmgLabels.Count < MaxActivScore && scoreType == 0 || scoreType != 0)
			{
				DmgLabels.Add(new WorldToGuiObjects(position, label, damage, timeLife));
			}			
			// Both timers use timeLife, so the label is hidden and its movement record dropped at
			// about the same time.
			labelManager.DestroyLabel(label, timeLife);
			StartCoroutine(RemoveMoveLabel(label, timeLife));
			
		}
		
		private IEnumerator RemoveMoveLabel(GameObject label, float time)
		{
			yield return new WaitForSeconds(time);
			
			DestroyMoveLabel(label);			
		}
		#endregion
    }
}
