/*
 * Drag-to-scroll panel whose first child, an area that fills the panel, moves. While dragging, the
 * area follows the pointer, at half the rate when moving further from zero offset. On release, the
 * average of the last up to 10 moves becomes a fling velocity. After that, a spring pull toward
 * zero offset, with a minimum return speed, slows the area and brings it back. Init measures panel
 * and area in world units.
 */
using UnityEngine;
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.Attributes;
using ACCESS.FSM;

[Group("Layout/Sliders/Elastic Panel Area")]
public class AccessElasticPanelAreaScript : AccessLayoutScript
{
	#region VIRTUAL_FUNCTIONS
	/// <summary>
	/// Must sit under an elastic panel and always fills it.
	/// </summary>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		// Check hierarchy
		if (_parent.type != AccessLayoutType.ElasticPanel) { HandleHierarchyError(AccessLayoutType.ElasticPanel); }

		type = AccessLayoutType.ElasticPanelArea;

		fill = Fill.ALL;

		base.Parse(_parent, true);

		ParseChildren();
	}
	#endregion
}

[Group("Layout/Sliders/Elastic Panel")]
public class AccessElasticPanelScript : AccessLayoutScript
{
	/// <summary>
	/// When the area fits inside the panel on an axis, movement on that axis is allowed only if its
	/// flag is set. A larger area always moves.
	/// </summary>
	public bool elasticXAxis = true;
	public bool elasticYAxis;
	/// <summary>
	/// Copied into accelBoundsCoef by Init. This is the spring strength per unit of offset.
	/// </summary>
	public float resistanceBounds = 100;
	public float returnSpeed = 1;
	public float returnSpeedMin = 1;
	/// <summary>
	/// Total drag distance, in world units, after which ParentOnDrag is broadcast every dragging
	/// frame.
	/// </summary>
	public float distBeforeSendDragMsg = 0.01f;

	[HideInInspector]
	public bool isEditorUnfoldElasticPanel = false;

	Vector2 elasticPanelSize = new Vector2();
	Vector2 elasticAreaSize = new Vector2();

	float accelFrictCoef = 1;
	float accelBoundsCoef = 100;
	float returnSpeedCoef = 1;

	bool isMousePosLast;
	Vector3 mousePosLast = new Vector3();
	Vector2 speed = new Vector2();
	/// <summary>
	/// Most recent per-frame moves, capped at 10, used to compute the release speed.
	/// </summary>
	List<Vector2> speedStack = new List<Vector2>();

	Vector2 deltaDrag = new Vector2();

	float timeStart;

	bool isInput;
	bool isDrag;

	#region VIRTUAL_FUNCTIONS
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type = AccessLayoutType.ElasticPanel;
		base.Parse(_parent, true);

		ParseChildren();
	}

	public override void Init()
	{
		AccessElasticPanelAreaScript area;

		accelBoundsCoef = resistanceBounds;
		returnSpeedCoef = returnSpeed;

		// Screen-space rect sizes converted to world units with the GUI's ratio.
		elasticPanelSize.x = rect.width * guiScript.ratioScreenToWorld.x;
		elasticPanelSize.y = rect.height * guiScript.ratioScreenToWorld.y;

		area = _Transform().GetChild(0).GetComponent<AccessElasticPanelAreaScript>();
		elasticAreaSize.x = area.rect.width * guiScript.ratioScreenToWorld.x;
		elasticAreaSize.y = area.rect.height * guiScript.ratioScreenToWorld.y;

		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		deltaDrag = new Vector2();
		timeStart = 0;

		if (_Collider(false))
		{
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			isInput = true;
		}
	}

	void Start()
	{
		Init();
	}

	void Update()
	{
		if (usingFsm && !FSMCore.IsAnyStateActive(fsmStates)) return;

		// Without a collider, the panel only updates while its position lies inside the camera's
		// orthographic view around the camera.
		if (!_Collider(false))
		{
			Rect cameraRect = new Rect();
			float xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			float yMax = guiScript.guiCamera.orthographicSize;
			cameraRect.xMin = -xMax;
			cameraRect.xMax = xMax;
			cameraRect.yMin = -yMax;
			cameraRect.yMax = yMax;

			if (!cameraRect.Contains(_Transform().position - guiScript.guiCamera.transform.position)) return;
		}

		Transform area = _Transform().GetChild(0);
		Vector2 elasticAreaPos = area.position - _Transform().position;



		// A drag starts whenever the button is held while the pointer is over the panel.
		if (isInput && !isDrag && AccessInputManager.GetMouseButton(0))
		{
			speedStack.Clear();
			deltaDrag = Vector2.zero;

			timeStart = Time.time;

			isDrag = true;
		}

		if (isDrag && AccessInputManager.GetMouseButtonUp(0))
		{
			isMousePosLast = false;

			if (speedStack.Count > 0)
			{
				speed.Set(0, 0);
				foreach (Vector2 v in speedStack) speed += v;
				// Sum of the moves divided by real elapsed time. Example: moves totalling (2,0)
				// over 0.2 s at timeScale 1 give (10,0) per second. A timeScale of 0 gives no
				// fling.
				if (Time.timeScale > 0) speed /= (Time.time - timeStart) / Time.timeScale;
				else speed.Set(0, 0);
			}
			else
			{
				speed.Set(0, 0);
			}

			isDrag = false;
		}

		if (isDrag && AccessInputManager.GetMouseButton(0))
		{
			if (isMousePosLast)
			{
				Vector2 move = new Vector2();
				move.x = (AccessInputManager.mousePosition.x - mousePosLast.x) * guiScript.ratioScreenToWorld.x;
				move.y = (AccessInputManager.mousePosition.y - mousePosLast.y) * guiScript.ratioScreenToWorld.y;

				// Moving further away from zero offset is damped to half.
				if ((elasticAreaPos.x < 0 && move.x < 0) || (elasticAreaPos.x > 0 && move.x > 0)) move.x *= .5f;
				if ((elasticAreaPos.y < 0 && move.y < 0) || (elasticAreaPos.y > 0 && move.y > 0)) move.y *= .5f;

				if (elasticAreaSize.x <= elasticPanelSize.x && !elasticXAxis) move.x = 0;
				if (elasticAreaSize.y <= elasticPanelSize.y && !elasticYAxis) move.y = 0;

				area.Translate(move.x, move.y, 0);

				speedStack.Add(move);
				// Dropping the oldest move also moves timeStart forward by this frame's deltaTime,
				// which estimates the dropped move's duration.
				if (speedStack.Count > 10)
				{
					speedStack.RemoveAt(0);
					timeStart += Time.deltaTime;
				}

				deltaDrag += move;
				if (deltaDrag.magnitude > distBeforeSendDragMsg)
				{
					BroadcastMessage("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
				}
			}

			mousePosLast = AccessInputManager.mousePosition;
			isMousePosLast = true;
		}
		else
		{
			Vector2 accel = -accelBoundsCoef * elasticAreaPos;

			if (elasticAreaSize.x <= elasticPanelSize.x && !elasticXAxis) accel.x = 0;
			if (elasticAreaSize.y <= elasticPanelSize.y && !elasticYAxis) accel.y = 0;

			// Speed and spring point the same way, meaning the area is heading back. Speed becomes
			// proportional to the offset but never below returnSpeedMin, and the area snaps to
			// zero offset when the next step would overshoot. Example: offset 0.5 and returnSpeed
			// 1 give 0.5, which is raised to a minimum of 1.
			if (Vector2.Dot(speed, accel) > 0)
			{
				speed = -returnSpeedCoef * elasticAreaPos;

				if (speed.magnitude < returnSpeedMin) speed = speed.normalized * returnSpeedMin;

				if (elasticAreaPos.magnitude < speed.magnitude * Time.deltaTime)
				{
					speed.Set(0, 0);

					area.Translate(-elasticAreaPos);
				}
			}
			else
			{
				// Otherwise the spring slows the fling. Once speed is within one frame of
				// acceleration, the snap check also applies.
				if (speed.magnitude <= accel.magnitude * Time.deltaTime)
				{
					speed += accel * Time.deltaTime;

					if (elasticAreaPos.magnitude < speed.magnitude * Time.deltaTime)
					{
						speed.Set(0, 0);

						area.Translate(-elasticAreaPos);
					}
				}
				else
				{
					speed += accel * Time.deltaTime;
				}
			}

			if (speed != Vector2.zero) area.Translate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, 0);

			// The pointer flag is only cleared outside a drag, so a drag keeps going until
			// release.
			if (_Collider(false)) isInput = false;
		}
	}

	void OnDestroy()
	{
		if (_Collider(false))
		{
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
	}
	#endregion

	#region PRIVATE_FUNCTIONS
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform == _Transform()) isInput = true;
		else isInput = false;
	}
	#endregion

	/// <summary>
	/// Clears pointer tracking and speed so a re-enabled panel starts from rest.
	/// </summary>
	void OnEnable()
	{
		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		deltaDrag = new Vector2();
		timeStart = 0;
	}
}
