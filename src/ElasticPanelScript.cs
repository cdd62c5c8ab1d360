using System;
using UnityEngine;
using System.Collections.Generic;

[Obvobex.AGUI.Attributes.Group("Layout/Sliders/Elastic Panel")]
public class ElasticPanelScript : LayoutScript
{
	#region Public Members
	//OTHERS
	
	// Other parameters
	public bool elasticXAxis = true;
	public bool elasticYAxis = false;
	public float resistanceBounds = 100.0f;
	public float returnSpeed = 1.0f;
	public float returnSpeedMin = 1.0f;
	public float distBeforeSendDragMsg = 0.01f;	
	
	// Editor
	[HideInInspector]
	public bool isEditorUnfoldElasticPanel = false;	
	
	#endregion
	
	#region Private Members
	
	// Other parameters			
	private Vector2 elasticPanelSize = new Vector2();
	private Vector2 elasticAreaSize = new Vector2();
	private float accelFrictCoef = 1.0f;
	private float accelBoundsCoef = 100.0f;
	private float returnSpeedCoef = 1.0f;
	
	// Tmp variables
	private Vector3 mousePosLast = new Vector3();
	private Vector2 speed = new Vector2();
	private List<Vector2> speedStack = new List<Vector2>();
	private Vector2 deltaDrag = new Vector2();
	private bool isMousePosLast = false;
	private float timeStart = 0.0f;	
	
	// Input state
	private bool isInput = false;
	private bool isDrag = false;
	
	#endregion
	
	#region Methods

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.ElasticPanel;
		base.Parse (_parent);

		ParseChildren();
	}	
	
	public override void Init()
	{
		_transform = transform;

		// Get needed components, or create them if don't have ones
		if (guiScript == null)
		{
			guiScript = GUIScript.Instance;
		}
		
		accelBoundsCoef = resistanceBounds;
		returnSpeedCoef = returnSpeed;	
		elasticPanelSize.x = rect.width * guiScript.ratioScreenToWorld.x;
		elasticPanelSize.y = rect.height * guiScript.ratioScreenToWorld.y;
		ElasticPanelAreaScript _elasticArea = transform.GetChild(0).GetComponent<ElasticPanelAreaScript>();
		elasticAreaSize.x = _elasticArea.rect.width * guiScript.ratioScreenToWorld.x;
		elasticAreaSize.y = _elasticArea.rect.height * guiScript.ratioScreenToWorld.y;
		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		deltaDrag = new Vector2();
		timeStart = 0.0f;
		
		// Collider	
		if (collider)	
		{
			Obvobex.AGUI.Message.Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", new Obvobex.AGUI.Message.Manager.AllInOne<RaycastHit, Transform>(OnRaycast));
		}
		else
		{
			// If no collider - independent panel. Input always is true
			isInput = true;
		}
	}	
	
	// Initialization
	void Start()
	{		
		Init();
	}	
	

	void Update()
	{	
		// FSM		
		if (usingFsm && !Obvobex.AGUI.FSM.FSMCore.IsAnyStateValid(fsmStates)) return;
		
		// Recreate if necessary
		if (isRecreate)
		{
			isRecreate = false;
			Recreate ();
		}
		
		// If not enabled
		if (!isEnabled) return;		
		
		// If there is no collider and if we are outside camera area, content doesn't update
		if (!collider)
		{
			Rect _rectCamArea = new Rect();
			_rectCamArea.xMin = -guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			_rectCamArea.xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			_rectCamArea.yMin = -guiScript.guiCamera.orthographicSize;
			_rectCamArea.yMax = guiScript.guiCamera.orthographicSize;
			if (!_rectCamArea.Contains(_transform.position - guiScript.guiCamera.transform.position))
			{
				return;
			}
		}		
		
		// Working
		Transform _scrollArea = _transform.GetChild(0);
		
		// Vector of resisted force
		Vector2 _posDiff = new Vector2(_scrollArea.position.x - _transform.position.x, _scrollArea.position.y - _transform.position.y);
		
		// CHECK PRESSED/NOT-PRESSED
		// Checking pressed
		if (isInput && InputManager.GetMouseButtonDown(0))
		{
			// Clearing drag stack
			speedStack.Clear();
			deltaDrag = Vector2.zero;
			timeStart = Time.time;
			isDrag = true;
		}
		
		// Checking unpressed
		if (isDrag && InputManager.GetMouseButtonUp(0))
		{
			// Reseting last mouse move status
			isMousePosLast = false;
			
			// Calculation drag speed
			if (speedStack.Count > 0)
			{
				speed.Set(0.0f, 0.0f);
				
				// Calculating
				foreach (Vector2 _val in speedStack)
				{
					speed = speed + _val;
				}
				if (Time.timeScale > 0) speed = speed / ((Time.time - timeStart) / Time.timeScale);
				else speed.Set(0.0f, 0.0f);
			}
			else
			{
				speed.Set(0.0f, 0.0f);
			}
			
			isDrag = false;
		}	

		// DRAGGING
		if (isDrag && InputManager.GetMouseButton(0))
		{
			// Recalculating move distance
			if (isMousePosLast)
			{
				// Get move distance
				Vector2 _mouseMove = new Vector2();
				_mouseMove.x = (InputManager.mousePosition.x - mousePosLast.x) * guiScript.ratioScreenToWorld.x;
				_mouseMove.y = (InputManager.mousePosition.y - mousePosLast.y) * guiScript.ratioScreenToWorld.y;
				
				// Resist when go for bounds
				if ((_posDiff.x < 0 && _mouseMove.x < 0) || (_posDiff.x > 0 && _mouseMove.x > 0)) _mouseMove.x = _mouseMove.x * 0.5f;
				if ((_posDiff.y < 0 && _mouseMove.y < 0) || (_posDiff.y > 0 && _mouseMove.y > 0)) _mouseMove.y = _mouseMove.y * 0.5f;
				
				// Locked axes
				if ((elasticAreaSize.x <= elasticPanelSize.x) && (!elasticXAxis))
				{
					_mouseMove.x = 0.0f;
				}
				if ((elasticAreaSize.y <= elasticPanelSize.y) && (!elasticYAxis))
				{
					_mouseMove.y = 0.0f;
				}
				_scrollArea.Translate(_mouseMove.x, _mouseMove.y, 0.0f);
				
				// Speed tracking
				speedStack.Add(_mouseMove);
				if (speedStack.Count > 10)
				{
					speedStack.RemoveAt(0);
					timeStart = timeStart + Time.deltaTime;
				}
				
				// Drag sending
				deltaDrag = deltaDrag + _mouseMove;
				if (deltaDrag.magnitude > distBeforeSendDragMsg)
				{
					// Notify children that the panel is being dragged
					BroadcastMessage("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Save last mouse position
			mousePosLast = InputManager.mousePosition;
			isMousePosLast = true;
		}
		// RETURN TO FIXED POSITION
		else
		{
			// Count resist force
			Vector2 _force = -accelBoundsCoef * _posDiff;
			if ((elasticAreaSize.x <= elasticPanelSize.x) && (!elasticXAxis))
			{
				_force.x = 0.0f;
			}
			if ((elasticAreaSize.y <= elasticPanelSize.y) && (!elasticYAxis))
			{
				_force.y = 0.0f;
			}	

			// Speed correction to force
			if (Vector2.Dot(speed, _force) > 0.0f)
			{
				// Speed lost do to force
				speed = -returnSpeedCoef * _posDiff;
				if (speed.magnitude < returnSpeedMin)
				{
					speed = speed.normalized * returnSpeedMin;
				}
				
				if (_posDiff.magnitude < speed.magnitude * Time.deltaTime)
				{
					// Reset speed
					speed.Set(0.0f, 0.0f);
					_scrollArea.Translate(-_posDiff);
				}
			}
			else
			{
				if (speed.magnitude <= _force.magnitude * Time.deltaTime)
				{
					speed = speed + _force * Time.deltaTime;
					if (_posDiff.magnitude < speed.magnitude * Time.deltaTime)
					{
						// Reset speed
						speed.Set(0.0f, 0.0f);
						_scrollArea.Translate(-_posDiff);
					}
				}
				else
				{
					speed = speed + _force * Time.deltaTime;			
				}
			}
			
			// Move content
			if (speed != Vector2.zero)
				_scrollArea.Translate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, 0.0f);
			
			// Disable input if have collider
			if (collider)
			{
				isInput = false;
			}
		}
	}
	
	#endregion
	
	#region Events
	
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		// If hited transform is this transform, set isInput = true
		if (hitedTransform == _transform)
		{
			isInput = true;
		}
		else
		{
			isInput = false;
		}
	}
	
	void OnEnable()
	{
		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		deltaDrag = new Vector2();
		timeStart = 0.0f;
	}

	#endregion
}
