/*
 * Turns a press-and-drag into a stick position and sends a message on a double tap. Drag movement
 * is scaled to world units and summed, then clamped to a radius of sensitivity, and pos gets that
 * sum divided by sensitivity, so its length is at most 1. If the object has a collider, input is
 * accepted only while the raycast message names this transform. Update clears that permission at
 * the end of each frame, so the raycast must set it again before the next press counts.
 */
using UnityEngine;
using ACCESS.FSM;
using ACCESS.Message;
using ACCESS.Attributes;

/// <summary>
/// Joystick header script
/// </summary>
[Group("Layout/Joystick")]
public class AccessJoystickScript : AccessLayoutScript
{
	/// <summary>
	/// 笭腕薯厙冞笢腔梩
	/// </summary>
	public float sensitivity = 0.5f;
	
	/// <summary>
	/// 薅蚚滲彆腔奒澎
	/// </summary>
	public float doubleTapInterval = 0.3f;
	
	/// <summary>
	/// 奒澎腔蚚滲捅
	/// </summary>
	public string doubleTapMessageName = "JoystickDoubleTap";

    /// <summary>
    /// 凮腔
    /// </summary>
    public Vector2 pos = new Vector2();
	
	/// <summary>
	/// When false, the next drag frame only records the pointer without adding a delta, so there is
	/// no jump from an old position.
	/// </summary>
	private bool isMousePosLast = false;
	private Vector3 mousePosLast = new Vector3();
	private Vector2 deltaDrag = new Vector2();
	
	/// <summary>
	/// Time of the last unpaired press, used to detect a double tap.
	/// </summary>
	private float timeClick = 0.0f;
	
	//Use for raycast in 3D mode.
	private bool isInput = false;
	private bool isDrag = false;
	
	/// <summary>
    ///  珨俇蜀痖鎢腔趼
    /// </summary>
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
        type = AccessLayoutType.Joystick;
		
		// Parse current script.
		base.Parse(_parent, true);
		
		ParseChildren();
	}
	
	void Start()
	{
		if (_Collider(true) != null)
		{
			ACCESS.Message.Manager.MessageRegister<RaycastHit,Transform>(this,"AGUI_OnSomethingRaycasted", OnRaycast);
		}
		else
		{
			//2D Mode.
			isInput = true;
		}
	}
	
	/// <summary>
	/// Implement of abstract method of updating per frame.
	/// </summary>
	void Update()
	{
		if (this.usingFsm && !FSMCore.IsAnyStateActive(fsmStates))
			return;
		
		if (isInput)
		{
			if (AccessInputManager.GetMouseButtonDown(0))
			{
				// A drag starts only on a press while input is allowed. After that it goes on even
				// after isInput is cleared.
				isDrag = true;
				
				if (Time.time - timeClick <= doubleTapInterval)
				{
					ACCESS.Message.Manager.MessageCall(this, doubleTapMessageName);
					// Resetting to zero makes a third quick press start a new pair instead of
					// firing again.
					timeClick = 0.0f;
				}
				else
				{
					timeClick = Time.time;
				}
			}
		}
		
		if (isDrag)
		{
			if (AccessInputManager.GetMouseButtonUp(0))
			{
				isMousePosLast = false;
				isDrag = false;
				deltaDrag = Vector2.zero;
			}
			// With more than one touch, the drag state is kept but nothing is added.
			if (isDrag && AccessInputManager.GetMouseButton(0) && Input.touchCount <= 1)
			{
				if (isMousePosLast)
				{
					Vector2 delta = new Vector2();
					delta.x = (AccessInputManager.mousePosition.x - mousePosLast.x) * guiScript.ratioScreenToWorld.x;
					delta.y = (AccessInputManager.mousePosition.y - mousePosLast.y) * guiScript.ratioScreenToWorld.y;
					
					deltaDrag += delta;
					
					if (deltaDrag.magnitude > sensitivity)
					{
						// Example: with sensitivity 0.5, a sum of (0.6,0.8) has length 1 and is
						// clamped to (0.3,0.4), which makes pos (0.6,0.8).
						deltaDrag = deltaDrag.normalized * sensitivity;
					}
				}
				
				mousePosLast = AccessInputManager.mousePosition;
				isMousePosLast = true;
			}
		}
		
		pos = deltaDrag / sensitivity;
		
		if (_Collider(false) != null)
		{
			isInput = false;
		}
	}
	
	void OnDestroy()
	{
		if (_Collider(true) != null)
		{
			ACCESS.Message.Manager.MessageUnRegister<RaycastHit,Transform>(this,"AGUI_OnSomethingRaycasted", OnRaycast);
		}
	}
	
	void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		//For 3D mode.
		if (hitedTransform == _Transform())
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
		deltaDrag = new Vector2();
	}
}
