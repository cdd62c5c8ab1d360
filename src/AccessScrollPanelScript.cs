/*
 * Drags its first child, the scroll area, inside the panel and lets it coast after release. Init
 * converts panel and area sizes into world units and captures the area's position. Update runs
 * each frame: it measures how far the area's edges have moved inside the panel's edges
 * ("resistance"), then either follows the pointer while the button is held or moves with the flick
 * speed, slowed by friction and pulled back when out of bounds. With a collider, a drag may start
 * only after a raycast hit on this panel is reported through the message manager. Without one,
 * input stays enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[ACCESS.Attributes.Group("Layout/Sliders/Scroll Panel")]
public class AccessScrollPanelScript : AccessLayoutScript {

	/// <summary>
	/// Forces scrolling on an axis even when the area fits inside the panel.
	/// </summary>
	public bool scrollXAxis = false;
	public bool scrollYAxis = false;
	
	/// <summary>
	/// Deceleration applied to coasting speed, in world units per second squared.
	/// </summary>
	public float friction = 1;
	/// <summary>
	/// Spring strength pulling an out-of-bounds area back while it moves away or is still.
	/// </summary>
	public float resistanceBounds = 100;
	
	/// <summary>
	/// Multiplies the overshoot to give the speed of return toward the bounds.
	/// </summary>
	public float returnSpeed = 1;
	/// <summary>
	/// Lower limit on return speed, used only when both axes are out of bounds.
	/// </summary>
	public float returnSpeedMin = 1;
	
	/// <summary>
	/// Snaps the area to whole screen pixels, using ratioScreenToWorld as the pixel size.
	/// </summary>
	public bool isPixelCorrectMovement = false;
	
	private Vector2 scrollPanelSize = new Vector2();
	private Vector2 scrollAreaSize = new Vector2();
	
	private float accelFrictCoef = 1;
	private float accelBoundsCoef = 100;
	private float returnSpeedCoef = 1;
	
	private Transform scrollArea;
	private AccessScrollAreaScript scrollAreaScript;
	
	private Vector3 mousePosLast = new Vector3();
	
	private Vector2 speed = new Vector2();
	/// <summary>
	/// Holds the last ten per-frame drag shifts, averaged over elapsed time on release to get the
	/// flick speed.
	/// </summary>
	private List<Vector2> speedStack = new List<Vector2>();
	/// <summary>
	/// Unsnapped area position, so pixel rounding does not build up across frames.
	/// </summary>
	private Vector2 scrollAreaPos;
	private bool isMousePosLast = false;
	
	private float timeStart = 0;
	
	/// <summary>
	/// True while a drag may begin. With a collider it is set by OnRaycast and cleared again
	/// whenever no drag is in progress.
	/// </summary>
	private bool isInput = false;
	
	private bool isDrag = false;
	public bool IsDrag { get { return isDrag; } }
	
	[HideInInspector] public bool isEditorUnfoldScrollPanel;
	
    public override void Parse(AccessLayoutScript _parent, bool doParent = true) {
		
		type = AccessLayoutType.ScrollPanel;
		base.Parse(_parent, doParent);
		ParseChildren();
		
	}
	
	/// <summary>
	/// Needs guiScript and a parsed rect, because sizes come from layout rects times the
	/// screen-to-world ratio.
	/// </summary>
	public override void Init() {
		
		accelFrictCoef = friction;
		accelBoundsCoef = resistanceBounds;
		returnSpeedCoef = returnSpeed;
		
		scrollPanelSize.x = rect.width * guiScript.ratioScreenToWorld.x;
		scrollPanelSize.y = rect.height * guiScript.ratioScreenToWorld.y;
		
		// The scroll area must be the panel's first child.
		scrollArea = _Transform().GetChild(0);
		scrollAreaScript = scrollArea.GetComponent<AccessScrollAreaScript>();
		scrollAreaSize.x = scrollAreaScript.rect.width * guiScript.ratioScreenToWorld.x;
		scrollAreaSize.y = scrollAreaScript.rect.height * guiScript.ratioScreenToWorld.y;
		
		scrollAreaPos = scrollArea.position;
		
		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		
		timeStart = 0;
		
		if (_Collider(false)) {
			ACCESS.Message.Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", new ACCESS.Message.Manager.AllInOne<RaycastHit, Transform>(OnRaycast));
		} else {
			isInput = true;
		}
		
	}
	
    private void Start() {
		Init();
	}
    private void Update() {
		
		if (usingFsm && !ACCESS.FSM.FSMCore.IsAnyStateActive(fsmStates)) {
			return;
		}
		
		Vector2 ratio = guiScript.ratioScreenToWorld;
		
		// Without a collider, the panel updates only while its position lies inside the camera's
		// visible orthographic rectangle.
		if (!_Collider(false)) {
			Rect guiRect = new Rect();
			guiRect.xMin = -guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			guiRect.xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
			guiRect.yMin = -guiScript.guiCamera.orthographicSize;
			guiRect.yMax = guiScript.guiCamera.orthographicSize;
			if (!guiRect.Contains(_Transform().position - guiScript.guiCamera.transform.position)) {
				return;
			}
		}
		
		// The area size is re-read each frame so that content resizes are picked up. The panel
		// size keeps its Init value.
		scrollAreaSize.x = scrollAreaScript.rect.width * ratio.x;
		scrollAreaSize.y = scrollAreaScript.rect.height * ratio.y;
		
		// Resistance is the signed overshoot per axis. A negative x means the area's right edge
		// lies left of the panel's right edge, and a positive x means its left edge lies right of
		// the panel's left edge. The pivot runs from -1 to 1. When both edges are inside, the
		// second test assigns last.
		Vector2 resistance = new Vector2();
		
		float border = 0;
		
		border = (scrollAreaPos.x + 0.5f * (1 - scrollAreaScript.pivot.x) * scrollAreaSize.x) - (_Transform().position.x + 0.5f * scrollPanelSize.x);
		if (border < 0) {
			resistance.x = border;
		}
		border = (scrollAreaPos.x - 0.5f * (1 + scrollAreaScript.pivot.x) * scrollAreaSize.x) - (_Transform().position.x - 0.5f * scrollPanelSize.x);
		if (border > 0) {
			resistance.x = border;
		}
		border = (scrollAreaPos.y + 0.5f * (1 - scrollAreaScript.pivot.y) * scrollAreaSize.y) - (_Transform().position.y + 0.5f * scrollPanelSize.y);
		if (border < 0) {
			resistance.y = border;
		}
		border = (scrollAreaPos.y - 0.5f * (1 + scrollAreaScript.pivot.y) * scrollAreaSize.y) - (_Transform().position.y - 0.5f * scrollPanelSize.y);
		if (border > 0) {
			resistance.y = border;
		}
		
		// A press starts a drag and restarts the speed sampling window.
		if (isInput && !isDrag && AccessInputManager.GetMouseButton(0)) {
			speedStack.Clear();
			timeStart = Time.time;
			isDrag = true;
		}
		
		// Flick speed is the summed shifts divided by the scaled sampling time. For example,
		// shifts summing to 2 units over 0.2 s at timeScale 1 give 10 units per second.
		if (isDrag && AccessInputManager.GetMouseButtonUp(0)) {
			isMousePosLast = false;
			if (speedStack.Count > 0) {
				speed.Set(0, 0);
				foreach (Vector2 s in speedStack) {
					speed += s;
				}
				speed /= (Time.time - timeStart) / Time.timeScale;
			} else {
				speed.Set(0, 0);
			}
			isDrag = false;
		}
		
		if (isDrag && AccessInputManager.GetMouseButton(0)) {
			
			// The first drag frame only records the pointer, since there is no previous position
			// to measure from.
			if (isMousePosLast) {
				Vector2 shift = new Vector2();
				shift.x = (AccessInputManager.mousePosition.x - mousePosLast.x) * ratio.x;
				shift.y = (AccessInputManager.mousePosition.y - mousePosLast.y) * ratio.y;
				
				// Dragging further past a bound moves the area at half the pointer's speed.
				if (resistance.x < 0 && shift.x < 0 ||
					resistance.x > 0 && shift.x > 0) {
					shift.x *= 0.5f;
				}
				if (resistance.y < 0 && shift.y < 0 ||
					resistance.y > 0 && shift.y > 0) {
					shift.y *= 0.5f;
				}
				
				// An axis where the area fits and scrolling is not forced stays locked.
				if (scrollAreaSize.x <= scrollPanelSize.x && !scrollXAxis) {
					shift.x = 0;
				}
				if (scrollAreaSize.y <= scrollPanelSize.y && !scrollYAxis) {
					shift.y = 0;
				}
				
				scrollAreaPos += shift;
				
				if (isPixelCorrectMovement) {
					float x = Mathf.Round(scrollAreaPos.x / ratio.x) * ratio.x;
					float y = Mathf.Round(scrollAreaPos.y / ratio.y) * ratio.y;
					scrollArea.position = new Vector3(x, y, scrollArea.position.z);
				} else {
					scrollArea.Translate(shift.x, shift.y, 0);
				}
				
				speedStack.Add(shift);
				// Dropping the oldest sample and advancing timeStart by one frame keeps the
				// divisor roughly matched to the ten retained shifts.
				if (speedStack.Count > 10) {
					speedStack.RemoveAt(0);
					
					timeStart += Time.deltaTime;
				}
				
				if (shift.x != 0 || shift.y != 0) {
					// Sends ParentOnDrag to this object and its descendants; a missing receiver is
					// allowed.
					BroadcastMessage("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			mousePosLast = AccessInputManager.mousePosition;
			isMousePosLast = true;
		} else {
			// Spring acceleration opposite the overshoot. A zero vector means the area is in
			// bounds on every unlocked axis.
			Vector2 totalSpeed = -accelBoundsCoef * resistance;
			if (scrollAreaSize.x <= scrollPanelSize.x && !scrollXAxis) {
				totalSpeed.x = 0;
			}
			if (scrollAreaSize.y <= scrollPanelSize.y && !scrollYAxis) {
				totalSpeed.y = 0;
			}
			
			if (totalSpeed != Vector2.zero) {
				
				// Both axes are out and the speed already points back toward the bounds. The speed
				// is replaced by a return speed proportional to the overshoot and raised to at
				// least returnSpeedMin. When the next step would pass the bound, the area snaps
				// exactly onto it.
				if (totalSpeed.x != 0 && totalSpeed.y != 0 && Vector2.Dot(speed, totalSpeed) > 0) {
					speed = -returnSpeedCoef * resistance;
					if (speed.magnitude < returnSpeedMin) {
						speed = speed.normalized * returnSpeedMin;
					}
					if (resistance.magnitude < speed.magnitude * Time.deltaTime) {
						speed.Set(0, 0);
						scrollAreaPos += -resistance;
						if (isPixelCorrectMovement) {
							float x = Mathf.Round(scrollAreaPos.x / ratio.x) * ratio.x;
							float y = Mathf.Round(scrollAreaPos.y / ratio.y) * ratio.y;
							scrollArea.position = new Vector3(x, y, scrollArea.position.z);
						} else {
							scrollArea.Translate(-resistance);
						}
					}
				} else if (totalSpeed.x != 0 && speed.x * totalSpeed.x > 0) {
					// One-axis return. With a coefficient of 1 and resistance.x of -2, speed.x
					// becomes 2 toward the bound. The 0.1 floor keeps a tiny overshoot from
					// stalling the return.
					speed.x = -returnSpeedCoef * System.Math.Sign(resistance.x) * System.Math.Max(System.Math.Abs(resistance.x), 0.1f);
					if (System.Math.Abs(resistance.x) < System.Math.Abs(speed.x * Time.deltaTime)) {
						speed.x = 0;
						scrollAreaPos.x += -resistance.x;
						if (isPixelCorrectMovement) {
							float x = Mathf.Round(scrollAreaPos.x / ratio.x) * ratio.x;
							float y = Mathf.Round(scrollAreaPos.y / ratio.y) * ratio.y;
							scrollArea.position = new Vector3(x, y, scrollArea.position.z);
						} else {
							scrollArea.Translate(new Vector2(-resistance.x, 0));
						}
					}
					
					// The other axis is either pulled by the spring or slowed by friction until it
					// stops, without reversing.
					if (totalSpeed.y != 0) {
						speed.y += totalSpeed.y * Time.deltaTime;
					} else {
						float delta = accelFrictCoef * System.Math.Sign(speed.y) * Time.deltaTime;
						if (System.Math.Abs(speed.y) > System.Math.Abs(delta)) {
							speed.y -= delta;
						} else {
							speed.y = 0;
						}
					}
				} else if (totalSpeed.y != 0 && speed.y * totalSpeed.y > 0) {
					speed.y = -returnSpeedCoef * System.Math.Sign(resistance.y) * System.Math.Max(System.Math.Abs(resistance.y), 0.1f);
					if (System.Math.Abs(resistance.y) < System.Math.Abs(speed.y * Time.deltaTime)) {
						speed.y = 0;
						scrollAreaPos.y += -resistance.y;
						if (isPixelCorrectMovement) {
							float x = Mathf.Round(scrollAreaPos.x / ratio.x) * ratio.x;
							float y = Mathf.Round(scrollAreaPos.y / ratio.y) * ratio.y;
							scrollArea.position = new Vector3(x, y, scrollArea.position.z);
						} else {
							scrollArea.Translate(new Vector2(0, -resistance.y));
						}
					}
					
					if (totalSpeed.x != 0) {
						speed.x += totalSpeed.x * Time.deltaTime;
					} else {
						float delta = accelFrictCoef * System.Math.Sign(speed.x) * Time.deltaTime;
						if (System.Math.Abs(speed.x) > System.Math.Abs(delta)) {
							speed.x -= delta;
						} else {
							speed.x = 0;
						}
					}
				} else {
					// Moving away from the bounds or at rest: the spring decelerates the area and
					// then turns it back.
					speed += totalSpeed * Time.deltaTime;
					
				}
				
			} else {
				
				// In bounds, friction shortens the speed vector along its own direction. Speed 5,
				// friction 1 and a 0.02 s frame give 4.98. Once one step would reverse the
				// direction, the speed is zeroed.
				Vector2 delta = accelFrictCoef * speed.normalized * Time.deltaTime;
				
				if (speed.magnitude > delta.magnitude) {
					speed -= delta;
				} else {
					speed.Set(0, 0);
				}
			}
			
			if (speed != Vector2.zero) {
				
				scrollAreaPos += speed * Time.deltaTime;
				if (isPixelCorrectMovement) {
					float x = Mathf.Round(scrollAreaPos.x / ratio.x) * ratio.x;
					float y = Mathf.Round(scrollAreaPos.y / ratio.y) * ratio.y;
					scrollArea.position = new Vector3(x, y, scrollArea.position.z);
				} else {
					scrollArea.Translate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, 0);
				}
				
			}
			
			// With a collider, a new raycast hit is needed before the next drag.
			if (_Collider(false)) {
				isInput = false;
			}
		}
		
	}
	
	/// <summary>
	/// Unregisters the raycast callback that Init registered under the same condition.
	/// </summary>
	private void OnDestroy() {
		if (_Collider(false)) {
			ACCESS.Message.Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", new ACCESS.Message.Manager.AllInOne<RaycastHit, Transform>(OnRaycast));
		}
	}
	
	/// <summary>
	/// Moves the area straight to a position computed from scroll, the pivots and the parsed rects,
	/// turned into world space by TransformPoint. The result is clamped so the area's edges do not
	/// end inside the panel. The clamp treats the point as the area's center and uses the world
	/// sizes cached by Init and Update, so Init must have run. No speed is changed.
	/// </summary>
	public void ScrollToPos(Vector2 scroll) {
		AccessScrollAreaScript area = _Transform().GetChild(0).GetComponent<AccessScrollAreaScript>();
		
		Vector2 newScrollAreaPos = new Vector2();
		
		newScrollAreaPos.x = ((0.5f * (pivot.x + 1) - scroll.x) * area.rect.width - 0.5f * rect.width) * guiScript.ratioScreenToWorld.x;
		newScrollAreaPos.y = ((0.5f * (pivot.y + 1) - scroll.y) * area.rect.height + 0.5f * rect.height) * guiScript.ratioScreenToWorld.y;
		
		Vector2 point = _Transform().TransformPoint(newScrollAreaPos);
		
		Vector2 resistance = new Vector2();
		
		float border = 0;
		
		border = (point.x + 0.5f * scrollAreaSize.x) - (_Transform().position.x + 0.5f * scrollPanelSize.x);
		if (border < 0) {
			resistance.x = border;
		}
		border = (point.x - 0.5f * scrollAreaSize.x) - (_Transform().position.x - 0.5f * scrollPanelSize.x);
		if (border > 0) {
			resistance.x = border;
		}
		border = (point.y + 0.5f * scrollAreaSize.y) - (_Transform().position.y + 0.5f * scrollPanelSize.y);
		if (border < 0) {
			resistance.y = border;
		}
		border = (point.y - 0.5f * scrollAreaSize.y) - (_Transform().position.y - 0.5f * scrollPanelSize.y);
		if (border > 0) {
			resistance.y = border;
		}
		
		point -= resistance;
		area._Transform().position = new Vector3(point.x, point.y, area._Transform().position.z);
		
	}
	
	/// <summary>
	/// Enables input only when the raycast hit this panel's own transform.
	/// </summary>
	private void OnRaycast(RaycastHit hit, Transform hitedTransform) {
		if (hitedTransform == _Transform()) {
			isInput = true;
		}
	}
	
	/// <summary>
	/// Clears pointer history and motion so that a re-enabled panel does not resume an old flick.
	/// </summary>
	internal override void AOnEnable() {
		isMousePosLast = false;
		mousePosLast = new Vector3();
		speed = new Vector2();
		speedStack = new List<Vector2>();
		timeStart = 0;
	}
}
