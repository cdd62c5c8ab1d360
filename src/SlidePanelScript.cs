/*
 * A paged slider: its first child, the slide area, is moved under the fixed panel. Init converts
 * the page and area sizes to world units and hooks raycast messages. Each Update derives the
 * current page from the area's offset. While the pointer is held, the area follows the pointer,
 * damped past the edges, and recent per-frame moves are kept. After release, the area is sprung
 * toward the nearest page with the release speed, and enough momentum switches the target page.
 * isInput is set by a raycast hit on the collider and cleared after each frame without a drag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Obvobex.AGUI;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.Message;

[Group("Layout/Sliders/Slide Panel")]
public class SlidePanelScript : LayoutScript
{
	public int posXMin;
	public int posXMax;
	public int posYMin;
	public int posYMax;
	public int posX;
	public int posY;
	public bool slideXAxis = true;
	public bool slideYAxis;
	public bool isDraggedByArea;
	
	public float resistance = 5f;
	public float resistanceBounds = 100f;
	public float returnSpeed = 5f;
	public float returnSpeedMin = 1f;
	public float switchPage = 0.1f;
	/// <summary>
	/// When infinite, drag past an edge is simply halved; when finite, drag and pull are scaled by
	/// how close the overscroll is to this many pages.
	/// </summary>
	public float maxDistBounds = Mathf.Infinity;
	/// <summary>
	/// This is the length of the summed drag vector in world units, so back-and-forth moves can
	/// cancel out.
	/// </summary>
	public float distBeforeSendDragMsg = 0.01f;
	
	[HideInInspector]
	public bool isEditorUnfoldSlidePanel;
	
	/// <summary>
	/// These are world-unit snapshots made in Init; they do not follow later changes to rect until
	/// Init runs again.
	/// </summary>
	Vector2 pageSize = new Vector2 ();
	Vector2 areaSize = new Vector2();
	private float accelCoef;
	private float accelBoundsCoef;
	private float returnSpeedCoef;
	
	Vector3 mousePosLast = new Vector3();
	bool isMousePosLast;
	Vector2 speed = new Vector2();
	/// <summary>
	/// Holds up to the last 10 per-frame drag moves; on release their sum over the elapsed time
	/// gives the throw speed.
	/// </summary>
	List<Vector2> speedStack = new List<Vector2>();
	
	Vector2 deltaDrag = new Vector2();
	/// <summary>
	/// This advances by deltaTime whenever the oldest move is dropped, so the timing window roughly
	/// spans the moves still kept.
	/// </summary>
	float timeStart;
	
	/// <summary>
	/// A pending page target set by momentum; posX is held at posXSwitch until rounding actually
	/// reaches it, then the flag clears.
	/// </summary>
	bool isPosXSwitch;
	bool isPosYSwitch;
	int posXSwitch;
	int posYSwitch;
	
	/// <summary>
	/// Momentum travel accumulated since the last press; it is compared with switchPage to decide a
	/// page switch.
	/// </summary>
	Vector2 deltaMove = new Vector2();
	
	/// <summary>
	/// When true, a press starts a drag. Without a collider it stays true, so any press anywhere
	/// drags.
	/// </summary>
	bool isInput;
	public bool IsDrag { get { return isDrag; } }
	
	bool isDrag;
	Collider _colliderIsDraggedByArea;
	/// <summary>
	/// With isDraggedByArea, the first child's collider is used and cached after the first lookup;
	/// otherwise this object's own collider is used.
	/// </summary>
	public Collider _Collider {
		get {
			if( isDraggedByArea ) {
				if( _colliderIsDraggedByArea == null ) {
					Transform _slideArea = _transform.GetChild(0);
					_colliderIsDraggedByArea = _slideArea.collider;
				}
				return _colliderIsDraggedByArea;
			}
			return _collider;
		}
	}
	
	Transform _slideArea;
	
	
	
	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.SlidePanel;
		base.Parse(_parent);
		ParseChildren();
	}
	
	
	public override void Init()
	{
		_transform = transform;
		
		if( guiScript == null ) {
			guiScript = GUIScript.Instance;
		}
		pageSize.x = rect.width * guiScript.ratioScreenToWorld.x;
		pageSize.y = rect.height * guiScript.ratioScreenToWorld.y;
		// For example, width 400, posXMin 0, posXMax 2 and a ratio of 0.01 give a pageSize.x of 4
		// and an areaSize.x of 12.
		areaSize.x = rect.width * (posXMax - posXMin + 1) * guiScript.ratioScreenToWorld.x;
		areaSize.y = rect.height * (posYMax - posYMin + 1) * guiScript.ratioScreenToWorld.y;
		
		accelCoef = resistance;
		accelBoundsCoef = resistanceBounds;
		returnSpeedCoef = returnSpeed;
		
		isMousePosLast = false;
		isPosXSwitch = false;
		isPosYSwitch = false;
		
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		deltaDrag = new Vector2();
		
		timeStart = 0f;
		
        if(_Collider) {
			Manager.MessageRegister<RaycastHit, Transform>(this,
				"AGUI_OnSomethingRaycasted",
				OnRaycast);
		} else {
			isInput = true;
		}
	}
	
	
	void Start()
	{
		Init();
	}
	
	
	void Update()
	{
		if( usingFsm && !Obvobex.AGUI.FSM.FSMCore.IsAnyStateValid(fsmStates) ) {
			return;
		}
		
		if( isRecreate ) {
			isRecreate = false;
			Recreate();
		}
		
		if( !isEnabled ) {
			return;
		}
		
		// Without a collider, the panel only reacts while its position relative to the camera lies
		// inside the orthographic view box.
		if( !_Collider ) {
			Rect box = new Rect();
			box.xMin = -guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			box.xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			box.yMin = -guiScript.guiCamera.orthographicSize;
			box.yMax = guiScript.guiCamera.orthographicSize;
			if( !box.Contains(_transform.position - guiScript.guiCamera.transform.position) ) {
				return;
			}
		}
		
		if( _slideArea == null ) {
			_slideArea = _transform.GetChild(0);
		}
		
		Vector2 areaDeltaPos = new Vector2();
		
		Vector2 slideAreaPos = _slideArea.position;
		Vector2 slidePanelPos = _transform.position;
		
		// The distance from the area's left/bottom edge to the panel's. With panel and area both
		// at x 0, a page of 4 and an area of 12: 0 - 2 - (0 - 6) = 4, which rounds to page 1 when
		// posXMin is 0.
		areaDeltaPos.x = slidePanelPos.x - 0.5f * pageSize.x - (slideAreaPos.x - 0.5f * areaSize.x);
		areaDeltaPos.y = slidePanelPos.y - 0.5f * pageSize.y - (slideAreaPos.y - 0.5f * areaSize.y);
		
		posX = (int)System.Math.Round(areaDeltaPos.x / pageSize.x) + posXMin;
		if( isPosXSwitch ) {
			if( posX != posXSwitch ) {
				posX = posXSwitch;
			} else {
				isPosXSwitch = false;
			}
		}
		if( posX > posXMax ) posX = posXMax;
		if( posX < posXMin ) posX = posXMin;
		
		posY = (int)System.Math.Round(areaDeltaPos.y / pageSize.y) + posYMin;
		if( isPosYSwitch ) {
			if( posY != posYSwitch ) {
				posY = posYSwitch;
			} else {
				isPosYSwitch = false;
			}
		}
		if( posY > posYMax ) posY = posYMax;
		if( posY < posYMin ) posY = posYMin;
		
		Vector2 deltaPage = new Vector2();
		// The offset from the current scroll to exact alignment with page posX. A positive x at
		// posXMin means the area is pulled past the first page.
		deltaPage.x = ( posX - posXMin ) * pageSize.x - areaDeltaPos.x;
		deltaPage.y = ( posY - posYMin ) * pageSize.y - areaDeltaPos.y;
		
		if(isInput) {
			// A new press resets the move history, the drag total and the momentum travel.
			if(InputManager.GetMouseButtonDown (0)) {
				speedStack.Clear();
				deltaDrag = Vector2.zero;
				timeStart = Time.time;
				deltaMove = Vector2.zero;
				isDrag = true;
			}
		}
		
		if(isDrag) {
			if(InputManager.GetMouseButtonUp (0)) {
				isMousePosLast = false;
				
				// For example, 10 moves of 0.1 over 0.2 s at timeScale 1 give a speed of 1 / 0.2 =
				// 5 units per second. Dividing by timeScale converts the scaled time into unscaled
				// time.
				if(speedStack.Count > 0) {
					speed.Set (0, 0);
					foreach(var s in speedStack) {
						speed += s;
					}
					speed /= (Time.time - timeStart) / Time.timeScale;
				} else {
					speed.Set(0, 0);
				}
				
				isDrag = false;
			}
		}
		
		if( isDrag && InputManager.GetMouseButton(0) ) {
			// On the first frame of a drag, only the pointer position is stored, so the area does
			// not jump.
			if(isMousePosLast) {
				Vector2 deltaTranslate = new Vector2();
				deltaTranslate.x = (InputManager.mousePosition.x - mousePosLast.x)
					* guiScript.ratioScreenToWorld.x;
				deltaTranslate.y = (InputManager.mousePosition.y - mousePosLast.y)
					* guiScript.ratioScreenToWorld.y;
				
				// Past an edge the drag is damped. For example, with maxDistBounds 0.5 and a page
				// of 4, an overscroll of -1 gives max -2 and a factor of 1 - 0.5 = 0.5; at -2 the
				// factor reaches 0 and the drag stops.
				if(posX == posXMax && deltaPage.x < 0f && deltaTranslate.x < 0f){
					if(maxDistBounds < Mathf.Infinity) {
						float max = -maxDistBounds * pageSize.x;
						deltaTranslate.x *= Mathf.Max(1f - deltaPage.x / max, 0f);
					} else {
						deltaTranslate.x *= 0.5f;
					}
				}else if(posX == posXMin && deltaPage.x > 0f && deltaTranslate.x > 0f){
					if(maxDistBounds < Mathf.Infinity) {
						float max = maxDistBounds * pageSize.x;
						deltaTranslate.x *= Mathf.Max(1f - deltaPage.x / max, 0f);
					} else {
						deltaTranslate.x *= 0.5f;
					}
				}
				
				if(posY == posYMax && deltaPage.y < 0f && deltaTranslate.y < 0f){
					if(maxDistBounds < Mathf.Infinity) {
						float max = -maxDistBounds * pageSize.y;
						deltaTranslate.y *= Mathf.Max(1f - deltaPage.y / max, 0f);
					} else {
						deltaTranslate.y *= 0.5f;
					}
				}else if(posY == posYMin && deltaPage.y > 0f && deltaTranslate.y > 0f){
					if(maxDistBounds < Mathf.Infinity) {
						float max = maxDistBounds * pageSize.y;
						deltaTranslate.y *= Mathf.Max(1f - deltaPage.y / max, 0f);
					} else {
						deltaTranslate.y *= 0.5f;
					}
				}
				
				// The axis locks are applied after damping, so a locked axis never moves.
				if(!slideXAxis) {
					deltaTranslate.x = 0;
				}
				
				if(!slideYAxis) {
					deltaTranslate.y = 0;
				}
				
				_slideArea.Translate(deltaTranslate.x, deltaTranslate.y, 0);
				
				speedStack.Add(deltaTranslate);
				if(speedStack.Count > 10) {
					speedStack.RemoveAt (0);
					timeStart += Time.deltaTime;
				}
				
				deltaDrag += deltaTranslate;
				// Once the threshold is passed, ParentOnDrag is broadcast to the children on every
				// drag frame.
				if( deltaDrag.magnitude > distBeforeSendDragMsg ) {
					BroadcastMessage ("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			mousePosLast = InputManager.mousePosition;
			isMousePosLast = true;
			
		} else {				
			
			// A spring pull toward page alignment, proportional to the remaining offset.
			Vector2 accel = - accelCoef * deltaPage;
			
			// Past an edge the pull grows. With an infinite limit it is rescaled to
			// resistanceBounds; for example, 5 and 100 multiply it by 20.
			if ((posX == posXMax && deltaPage.x < 0f)
				|| (posX == posXMin && deltaPage.x > 0f)) {
				if(maxDistBounds < Mathf.Infinity) {
					float max = maxDistBounds * pageSize.x;
					accel.x /= Mathf.Max(1f - Mathf.Abs(deltaPage.x / max), 0f);
				} else {
					accel.x *= accelBoundsCoef / accelCoef;
				}
			}
			
			if ((posY == posYMax && deltaPage.y < 0f)
				|| (posY == posYMin && deltaPage.y > 0f)) {
				if(maxDistBounds < Mathf.Infinity) {
					float max = maxDistBounds * pageSize.y;
					accel.y /= Mathf.Max(1f - Mathf.Abs(deltaPage.y / max), 0f);
				} else {
					accel.y *= accelBoundsCoef / accelCoef;
				}
			}
			
			// A speed pointing along the pull means the area is heading toward the page. The speed
			// is replaced by a return speed proportional to the offset, floored at returnSpeedMin,
			// and the area snaps exactly when one frame would overshoot.
			if(Vector2.Dot(speed, accel) > 0f) {
				//doing forward
				speed = -returnSpeedCoef * deltaPage;
				if(speed.magnitude < returnSpeedMin){
					speed = speed.normalized * returnSpeedMin;
				}
				if(deltaPage.magnitude < speed.magnitude * Time.deltaTime) {
					speed.Set(0, 0);
					_slideArea.Translate(-deltaPage);
				} else {
					Vector2 deltaMove = speed * Time.deltaTime;
					_slideArea.Translate(deltaMove);
				}
			} else if(speed.magnitude <= accel.magnitude * Time.deltaTime) {
				//pulling itself back
				speed = -returnSpeedCoef * deltaPage;
				if(deltaPage.magnitude < speed.magnitude * Time.deltaTime) {
					speed.Set(0, 0);
					_slideArea.Translate(-deltaPage);
				}
			} else {
				//at full speed
				speed += accel * Time.deltaTime;
				if(speed != Vector2.zero) {
					Vector2 deltaMove = speed * Time.deltaTime;
					
					this.deltaMove += deltaMove;
					if(Mathf.Abs(this.deltaMove.x) > switchPage * pageSize.x) {
						isPosXSwitch = true;
						posXSwitch = posX - (int)Mathf.Sign(this.deltaMove.x);
					}
					if(Mathf.Abs(this.deltaMove.y) > switchPage * pageSize.y) {
						isPosYSwitch = true;
						posYSwitch = posY - (int)Mathf.Sign(this.deltaMove.y);
					}
					
					_slideArea.Translate(deltaMove);
				}
			}

            // Clearing isInput means the next press needs a fresh raycast hit on the collider.
            if(_Collider) {
				isInput = false;
			}
		}
	}
	
	
	void OnRaycast (RaycastHit hit, Transform hitedTransform)
	{
        // Enables input only when the raycasted transform is the one owning the active collider.
        if(hitedTransform == _Collider.transform) {
			isInput = true;
		}
	}
}
