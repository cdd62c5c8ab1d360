/*
 * Runs a paged slide panel whose first child transform is a slide area moved beneath it. Parse
 * works out the page size and the area size. Each Update then does four things: it reads which
 * page sits under the panel from the area's offset, moves the area with the pointer while
 * dragging, turns the last drag deltas into a fling speed on release, and springs the area back to
 * the nearest page, switching pages once a fling has moved far enough. Input is enabled by raycast
 * messages when the panel has a collider; without one, input is always enabled. SwitchPage,
 * SetPage and AddPage let callers move to or create pages.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ACCESS;
using ACCESS.Attributes;
using ACCESS.Message;
using ACCESS.FSM;

[Group("Layout/Sliders/Slide Panel")]
public class AccessSlidePanelScript : AccessLayoutScript
{
	// Public members --------------------------------------------------------------------------------------------------
	
	public      bool        slideXAxis              = true;
	public      bool        slideYAxis              = false;
	
	/// <summary>
	/// When true, the first child's collider is used as the hit target instead of this object's own
	/// collider.
	/// </summary>
	public      bool        isDraggedByArea         = false;
	
	public      float       resistance              = 5.0f;
	public      float       resistanceBounds        = 100.0f;
	
	public      float       returnSpeed             = 5.0f;
	public      float       returnSpeedMin          = 1.0f;
	
	/// <summary>
	/// Fraction of a page that fling movement must cover before Update requests a switch to the
	/// neighbouring page.
	/// </summary>
	public      float       switchPage              = 0.1f;
	
	/// <summary>
	/// Overshoot limit past the first or last page, counted in pages; positive infinity selects the
	/// fixed damping factors instead.
	/// </summary>
	public      float       maxDistBounds           = float.PositiveInfinity;
	
	public      float       distBeforeSendDragMsg   = 0.01f;
	
	public      bool        isAllowDragOutside      = true;
	
	
	/// <summary>
	/// Inclusive page index range; Parse sizes the area from it and Update clamps posX and posY
	/// into it.
	/// </summary>
	public      int         posXMin;
	public      int         posXMax;
	public      int         posYMin;
	public      int         posYMax;
	
	public      int         posX;
	public      int         posY;
	
	private     Vector2     pageSize                = new Vector2();
	private     Vector2     areaSize                = new Vector2();
	
	private     Vector3     mousePosLast            = new Vector3();
	private     Vector2     speed                   = new Vector2();
	/// <summary>
	/// Holds at most the ten most recent per-frame drag deltas, which are averaged into the fling
	/// speed.
	/// </summary>
	private     List<Vector2>   speedStack          = new List<Vector2>();
	private     Vector2     deltaDrag               = new Vector2();
	/// <summary>
	/// Fling movement summed since the last press, compared against switchPage.
	/// </summary>
	private     Vector2     deltaMove               = new Vector2();
	
	/// <summary>
	/// The first child's collider is cached on first access, so later changes to that child are not
	/// picked up.
	/// </summary>
	public      Collider    _ColliderPanel
	{
		get
		{
			if(isDraggedByArea)
			{       
				if(_colliderIsDraggedByArea == null)
				{       
					Transform childArea = _Transform().GetChild(0);
					_colliderIsDraggedByArea = childArea.collider;
				}
				return _colliderIsDraggedByArea;
			}
			
			return _Collider();
		}
	}
	
	public      bool IsDrag
	{
		get{ return isDrag; }
	}
	
	
	// Private members -------------------------------------------------------------------------------------------------
	
	[HideInInspector] public    bool        isEditorUnfoldSlidePanel    = false;
	
	private     float       accelCoef               = 0.0f;
	private     float       accelBoundsCoef         = 0.0f;
	private     float       returnSpeedCoef         = 0.0f;
	private     bool        isMousePosLast          = false;
	private     float       timeStart               = 0.0f;
	/// <summary>
	/// A pending page switch, set by a fling or by SwitchPage, that Update honours until the area
	/// reaches that page.
	/// </summary>
	private     bool        isPosXSwitch            = false;
	private     bool        isPosYSwitch            = false;
	private     int         posXSwitch              = 0;
	private     int         posYSwitch              = 0;
	private     bool        isInput                 = false;
	private     bool        isDrag                  = false;
	private     Collider    _colliderIsDraggedByArea    = null;
	private     Transform   _slideArea              = null;
	
	
	// Parameters for prefab -------------------------------------------------------------------------------------------
	
	public      GameObject      slidePagePrefab         = null;
	
	
	// Public methods --------------------------------------------------------------------------------------------------
	
	public override void Parse(AccessLayoutScript _parent, bool doParent = true)
	{
		type            = AccessLayoutType.SlidePanel;
		
		base.Parse(_parent);
		
		pageSize.x      = rect.width * guiScript.ratioScreenToWorld.x;
		pageSize.y      = rect.height * guiScript.ratioScreenToWorld.y;
		
		// The area spans one page size per index, e.g. a 100 px wide rect with posXMin 0 and
		// posXMax 2 and a ratio of 0.01 gives pageSize.x 1 and areaSize.x 3.
		areaSize.x      = rect.width * (posXMax - posXMin + 1) * guiScript.ratioScreenToWorld.x;
		areaSize.y      = rect.height * (posYMax - posYMin + 1) * guiScript.ratioScreenToWorld.y;
		
		ParseChildren();
	}
	
	public override void Init()
	{
		accelCoef               = resistance;
		accelBoundsCoef         = resistanceBounds;
		returnSpeedCoef         = returnSpeed;
		isMousePosLast          = false;
		isPosXSwitch            = false;
		isPosYSwitch            = false;
		mousePosLast			= new Vector3();
		speed                   = new Vector2();
		speedStack				= new List<Vector2>();
		deltaDrag               = new Vector2();
		timeStart               = 0.0f;
		
		// Only a panel with a collider listens for raycasts; otherwise isInput stays true, so any
		// press starts a drag.
		if(_ColliderPanel)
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
		if(usingFsm && !FSMCore.IsAnyStateActive(fsmStates))
		{
			return;
		}
		
		// A panel without a collider is skipped while its position lies outside the orthographic
		// camera's view rectangle.
		if(!_ColliderPanel)
		{
			Rect cameraRect = new Rect();
			cameraRect.xMin = -guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			cameraRect.xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			cameraRect.yMin = -guiScript.guiCamera.orthographicSize;
			cameraRect.yMax = guiScript.guiCamera.orthographicSize;
			
			Vector3 posPanel = _Transform().position - guiScript.guiCamera.transform.position;
			
			if(!cameraRect.Contains(posPanel))
			{
				return;
			}
		}
		
		// cache slide area
		if(_slideArea == null)
		{
			_slideArea = _Transform().GetChild(0);
		}
		
		// calculate pos
		Vector2 relativePos = new Vector2();
		Vector2 areaPos = _slideArea.position;
		Vector2 panelPos = _Transform().position;
		// Distance from the area's left edge to the panel's left edge, e.g. pageSize 1, areaSize
		// 3, panel at 0 and area at 0 give -0.5 - (-1.5) = 1, so posX = posXMin + 1.
		relativePos.x = panelPos.x - 0.5f * pageSize.x - (areaPos.x - 0.5f * areaSize.x);
		relativePos.y = panelPos.y - 0.5f * pageSize.y - (areaPos.y - 0.5f * areaSize.y);
		
		posX = (int)Math.Round(relativePos.x / pageSize.x) + posXMin;
		
		// A pending switch overrides the rounded page until rounding itself yields that page,
		// which clears the flag; the clamp below still applies.
		if(isPosXSwitch)
		{
			if(posX != posXSwitch)
			{
				posX = posXSwitch;
			}
			else
			{
				isPosXSwitch = false;
			}
		}
		
		if(posX > posXMax)
		{
			posX = posXMax;
		}
		if(posX < posXMin)
		{
			posX = posXMin;
		}
		
		posY = (int)Math.Round(relativePos.y / pageSize.y) + posYMin;
		
		if(isPosYSwitch)
		{
			if(posY != posYSwitch)
			{
				posY = posYSwitch;
			}
			else
			{
				isPosYSwitch = false;
			}
		}
		
		if(posY > posYMax)
		{
			posY = posYMax;
		}
		if(posY < posYMin)
		{
			posY = posYMin;
		}
		
		// calculate dist between posX, posY
		Vector2 dist = new Vector2();
		// Offset from the current page's exact position; translating the area by -dist lands it on
		// the page.
		dist.x = (posX - posXMin) * pageSize.x - relativePos.x;
		dist.y = (posY - posYMin) * pageSize.y - relativePos.y;
		
		// processing drag of panel
		if(isInput && !isDrag && AccessInputManager.GetMouseButton(0))
		{
			speedStack.Clear();
			deltaDrag = Vector2.zero;
			timeStart = Time.time;
			
			deltaMove = Vector2.zero;
			
			isDrag = true;
		}
		
		if(isDrag)
		{
			if(AccessInputManager.GetMouseButtonUp(0) || (!isAllowDragOutside && !isInput))
			{
				isMousePosLast = false;
				
				if(speedStack.Count > 0)
				{
					speed.Set(0.0f, 0.0f);
					
					foreach(Vector2 del in speedStack)
					{
						speed += del;
					}
					
					// Average speed over the kept deltas, e.g. deltas summing to (0.5, 0) over
					// 0.25 s at timeScale 1 give speed (2, 0).
					speed /= (Time.time - timeStart) / Time.timeScale;
				}
				else
				{
					speed.Set(0.0f, 0.0f);
				}
				
				isDrag = false;
			}
		}
		
		if(isDrag && AccessInputManager.GetMouseButton(0))
		{
			if(isMousePosLast)
			{
				Vector2 del = new Vector2();
				del.x = (AccessInputManager.mousePosition.x - mousePosLast.x) * guiScript.ratioScreenToWorld.x;
				del.y = (AccessInputManager.mousePosition.y - mousePosLast.y) * guiScript.ratioScreenToWorld.y;
				
				// Dragging past the last page is damped; with a finite bound the factor falls
				// linearly to zero, e.g. maxDistBounds 0.5, pageSize 1 and dist.x -0.25 give
				// factor 1 - 0.5 = 0.5, otherwise the move is halved.
				if(posX == posXMax && dist.x < 0.0f && del.x < 0.0f)
				{   
					if(maxDistBounds < float.PositiveInfinity)
					{
						float maxDist = -maxDistBounds * pageSize.x;
						del.x *= Mathf.Max(1.0f - dist.x / maxDist, 0.0f);
					}
					else
					{
						del.x *= 0.5f;
					}
				}
				else if(posX == posXMin && dist.x > 0.0f && del.x > 0.0f)
				{   
					if(maxDistBounds < float.PositiveInfinity)
					{
						float maxDist = maxDistBounds * pageSize.x;
						del.x *= Mathf.Max(1.0f - dist.x / maxDist, 0.0f);
					}
					else
					{
						del.x *= 0.5f;
					}
				}
				
				if(posY == posYMax && dist.y < 0.0f && del.y < 0.0f)
				{   
					if(maxDistBounds < float.PositiveInfinity)
					{
						float maxDist = -maxDistBounds * pageSize.y;
						del.y *= Mathf.Max(1.0f - dist.y / maxDist, 0.0f);
					}
					else
					{
						del.y *= 0.5f;
					}
				}
				else if(posY == posYMin && dist.y > 0.0f && del.y > 0.0f)
				{   
					if(maxDistBounds < float.PositiveInfinity)
					{
						float maxDist = maxDistBounds * pageSize.y;
						del.y *= Mathf.Max(1.0f - dist.y / maxDist, 0.0f);
					}
					else
					{
						del.y *= 0.5f;
					}
				}
				
				// Axis locks are applied after damping, so a disabled axis never moves during a
				// drag.
				if(!slideXAxis)
				{   
					del.x = 0.0f;
				}
				if(!slideYAxis)
				{   
					del.y = 0.0f;
				}
				
				_slideArea.Translate(del.x, del.y, 0.0f);
				
				speedStack.Add(del);
				
				if(speedStack.Count > 10)
				{
					speedStack.RemoveAt(0);
					
					// Moving the start time forward one frame per dropped delta keeps the
					// averaging window close to the span of the ten kept deltas.
					timeStart += Time.deltaTime;
				}
				
				deltaDrag += del;
				
				if(deltaDrag.magnitude > distBeforeSendDragMsg)
				{   
					// Sent on every dragging frame once the total drag exceeds the threshold, not
					// just once.
					BroadcastMessage("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			mousePosLast = AccessInputManager.mousePosition;
			isMousePosLast = true;
		}
		else
		{			
			// Spring acceleration toward the page; past an edge it grows without limit as the
			// overshoot nears maxDistBounds pages, or with no bound it is scaled by
			// resistanceBounds / resistance (20 times with the defaults).
			Vector2 accel = -accelCoef * dist;
			
			if((posX == posXMax && dist.x < 0.0f) || (posX == posXMin && dist.x > 0.0f))
			{   
				if(maxDistBounds < float.PositiveInfinity)
				{
					float dist_x = maxDistBounds * pageSize.x;
					accel.x *= 1.0f / Mathf.Max(1.0f - Mathf.Abs(dist.x / dist_x), 0.0f);
				}
				else
				{
					accel.x *= accelBoundsCoef / accelCoef;
				}
			}
			
			if((posY == posYMax && dist.y < 0.0f) || (posY == posYMin && dist.y > 0.0f))
			{   
				if(maxDistBounds < float.PositiveInfinity)
				{
					float dist_y = maxDistBounds * pageSize.y;
					accel.y *= 1.0f / Mathf.Max(1.0f - Mathf.Abs(dist.y / dist_y), 0.0f);
				}
				else
				{
					accel.y *= accelBoundsCoef / accelCoef;
				}
			}
			
			// Speed points the same way as the spring, so the area is already heading back; it
			// moves at a speed proportional to dist, at least returnSpeedMin, e.g. dist 0.02 and
			// returnSpeed 5 give 0.1, raised to 1. It snaps onto the page once a frame's step
			// would pass it.
			if(Vector2.Dot(speed, accel) > 0.0f)
			{
				speed = -returnSpeedCoef * dist;
				
				if(speed.magnitude < returnSpeedMin)
				{   
					speed = speed.normalized * returnSpeedMin;
				}
				
				// soft push
				if(dist.magnitude < speed.magnitude * Time.deltaTime)
				{   
					speed.Set(0.0f, 0.0f);
					_slideArea.Translate(-dist);
				}
				else
				{   
					Vector2 del = speed * Time.deltaTime;
					_slideArea.Translate(del);
				}
			}
			else if(speed.magnitude <= accel.magnitude * Time.deltaTime)
			{   
				speed = -returnSpeedCoef * dist;
				
				// hard push
				if(dist.magnitude < speed.magnitude * Time.deltaTime)
				{   
					speed.Set(0.0f, 0.0f);
					_slideArea.Translate(-dist);
				}
			}
			else
			{   
				// Otherwise the spring slows the fling, and its accumulated movement can request
				// the page opposite its sign, e.g. after 0.1 of a page with switchPage 0.1.
				speed += accel * Time.deltaTime;
				
				if(speed != Vector2.zero)
				{   
					Vector2 del = speed * Time.deltaTime;
					
					deltaMove += del;
					
					if(Mathf.Abs(deltaMove.x) > switchPage * pageSize.x)
					{   
						isPosXSwitch = true;
						posXSwitch = posX - (int)Mathf.Sign(deltaMove.x);
					}
					if(Mathf.Abs(deltaMove.y) > switchPage * pageSize.y)
					{   
						isPosYSwitch = true;
						posYSwitch = posY - (int)Mathf.Sign(deltaMove.y);
					}
					
					_slideArea.Translate(del);
				}
			}
		}
		
		// With a collider, input must be re-enabled by a raycast every frame.
		if(_ColliderPanel)
		{	
			isInput = false;
		}
	}
	
	void OnDestroy()
	{
		if(_ColliderPanel)
		{
			Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
		}
	}
	
	/// <summary>
	/// Both axes are always flagged; Update keeps reporting the requested page and springs toward
	/// it until it arrives.
	/// </summary>
	public void SwitchPage(int posX, int posY)
	{   
		posXSwitch = posX;
		posYSwitch = posY;
		isPosXSwitch = true;
		isPosYSwitch = true;
	}
	
	public void SetPage(int posX, int posY)
	{
		if(_slideArea == null)
		{
			_slideArea = _Transform().GetChild(0);
		}
		
		// Places the area instantly so that page (posX, posY) sits under the panel, the inverse of
		// the relativePos formula in Update.
		_slideArea.position = new Vector3(_Transform().position.x + 0.5f * (areaSize.x - pageSize.x) - (posX - posXMin) * pageSize.x, _Transform().position.y + 0.5f * (areaSize.y - pageSize.y) - (posY - posYMin) * pageSize.y, _slideArea.position.z);
	}
	
	public AccessSlidePageScript AddPage(int posX, int posY)
	{
		// Parents the new page under the slide area and widens the index range to include it;
		// areaSize is left as Parse computed it.
		GameObject page = (GameObject)Instantiate(slidePagePrefab);
		AccessSlidePageScript pageScript = page.GetComponent<AccessSlidePageScript>();
		
		pageScript.posX = posX;
		pageScript.posY = posY;
		
		if(_slideArea == null)
		{
			_slideArea = _Transform().GetChild(0);
		}
		
		pageScript._Transform().parent = _slideArea;
		
		if(posX > posXMax)
		{
			posXMax = posX;
		}
		else if(posX < posXMin)
		{
			posXMin = posX;
		}
		
		if(posY > posYMax)
		{
			posYMax = posY;
		}
		else if(posY < posYMin)
		{
			posYMin = posY;
		}
		
		return pageScript;
	}
	
	// Delegates for messages ------------------------------------------------------------------------------------------
	
	private void OnRaycast(RaycastHit hit, Transform hitedTransform)
	{
		if(hitedTransform == _ColliderPanel.transform)
		{
			isInput = true;
		}
	}
}
