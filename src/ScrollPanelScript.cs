/*
 * Scrolls its first child, the content area, by dragging. While the button is held the area
 * follows the pointer; on release it keeps the averaged drag velocity, then slows by friction and
 * is pulled back by a spring when an edge has moved inside the panel. Each frame, Update measures
 * how far the area's edges are past the panel's, then either applies the drag or integrates speed.
 * Init must run before Update, since it converts both sizes to world units and decides how input
 * is armed.
 */
using UnityEngine;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

[Group("Layout/Sliders/Scroll Panel")]
public class ScrollPanelScript : LayoutScript {
  private bool isMousePosLast;
  private Vector3 mousePosLast = new Vector3();
  private Vector2 speed = new Vector2();

  /// <summary>
  /// The last ten or fewer per-frame drag deltas, in world units, which are summed into the release
  /// velocity.
  /// </summary>
  private List<Vector2> speedStack = new List<Vector2>();

  public float friction = 1f, resistanceBounds = 100, returnSpeed = 1f, returnSpeedMin = 1f;

  private Vector2 scrollPanelSize = new Vector2();
  private Vector2 scrollAreaSize = new Vector2();

  /// <summary>
  /// Working copies of friction, resistanceBounds and returnSpeed, refreshed by Init.
  /// </summary>
  private float accelFrictCoef = 1, accelBoundsCoef = 100, returnSpeedCoef = 1;

  public bool scrollXAxis;
  public bool scrollYAxis;
  public bool shrinkToAreaSize;

  [HideInInspector]
  public bool isEditorUnfoldScrollPanel;

  float timeStart;

  bool isInput;
  bool isDrag;
  public bool IsDrag {
    get {
      return isDrag;
    }
  }

  override public void Parse(LayoutScript _parent, bool doParent = true) {
    type = LayoutType.ScrollPanel;

    base.Parse(_parent, doParent);

    ParseChildren();

    if (shrinkToAreaSize) {
      var scrollArea = transform.GetChild(0).GetComponent<ScrollAreaScript>();

      if (rect.width > scrollArea.rect.width + scrollArea.PaddingLeft + scrollArea.PaddingRight)
        rect.width = scrollArea.rect.width + scrollArea.PaddingLeft + scrollArea.PaddingRight;
      if (rect.height > scrollArea.rect.height + scrollArea.PaddingTop + scrollArea.PaddingBottom)
        rect.height = scrollArea.rect.height + scrollArea.PaddingTop + scrollArea.PaddingBottom;

      rect.x = scrollArea.rect.x;
      rect.y = scrollArea.rect.y;
    }
  }

  public override void Init() {
    if (guiScript == null)
      guiScript = GUIScript.Instance;

    accelFrictCoef = friction;
    accelBoundsCoef = resistanceBounds;
    returnSpeedCoef = returnSpeed;

    scrollPanelSize.x = rect.width * guiScript.ratioScreenToWorld.x;
    scrollPanelSize.y = rect.height * guiScript.ratioScreenToWorld.y;

    var scrollArea = transform.GetChild(0).GetComponent<ScrollAreaScript>();

    scrollAreaSize.x = scrollArea.rect.width * guiScript.ratioScreenToWorld.x;
    scrollAreaSize.y = scrollArea.rect.height * guiScript.ratioScreenToWorld.y;

    isMousePosLast = false;
    mousePosLast = new Vector3();
    speed = new Vector2();

    speedStack = new List<Vector2>();

    timeStart = 0;

    // With a collider, input is accepted only after a raycast hit reports this panel; without one,
    // it is always accepted.
    if (this.collider) {
      Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnRaycast);
    }
    else {
      isInput = true;
    }
  }

  void Start() {
    Init();
  }

  void Update() {
    if (usingFsm && !FSMCore.IsAnyStateValid(fsmStates))
      return;

    if (isRecreate) {
      isRecreate = false;
      Recreate();
    }

    if (!isEnabled)
      return;

    // Without a collider, the panel only reacts while its position lies inside the orthographic
    // view of the GUI camera.
    if (!this.collider) {
      var rect = new Rect();

      rect.xMin = -guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;
      rect.xMax = guiScript.guiCamera.orthographicSize * guiScript.guiCamera.aspect;

      rect.yMin = -guiScript.guiCamera.orthographicSize;
      rect.yMax = guiScript.guiCamera.orthographicSize;

      if (!rect.Contains(_transform.position - guiScript.guiCamera.transform.position))
        return;
    }

    var scroll = _transform.GetChild(0);

    var boundsDelta = new Vector2();

    // Nonzero when an area edge sits inside the panel: negative if the right or top edge falls
    // short of the panel's, positive if the left or bottom edge does. Example: a panel centred at
    // y 0 with height 4 and an area centred at y -4 with height 10. The area's top is at 1 against
    // the panel's top at 2, so boundsDelta.y is -1.
    var dx = scroll.position.x + 0.5f * scrollAreaSize.x - (_transform.position.x + 0.5f * scrollPanelSize.x);
    if (dx < 0)
      boundsDelta.x = dx;

    dx = scroll.position.x - 0.5f * scrollAreaSize.x - (_transform.position.x - 0.5f * scrollPanelSize.x);
    if (dx > 0)
      boundsDelta.x = dx;

    var dy = scroll.position.y + 0.5f * scrollAreaSize.y - (_transform.position.y + 0.5f * scrollPanelSize.y);
    if (dy < 0)
      boundsDelta.y = dy;

    dy = scroll.position.y - 0.5f * scrollAreaSize.y - (_transform.position.y - 0.5f * scrollPanelSize.y);
    if (dy > 0)
      boundsDelta.y = dy;

    if (isInput && InputManager.GetMouseButtonDown(0)) {
      speedStack.Clear();
      timeStart = Time.time;

      isDrag = true;
    }

    if (isDrag && InputManager.GetMouseButtonUp(0)) {
      isMousePosLast = false;
      if (speedStack.Count > 0) {
        speed.Set(0, 0);
        foreach(var delta in speedStack) {
          speed = speed + delta;
        }
        // Velocity is the summed movement over the real elapsed time: deltas adding up to 2 units
        // over 0.25 seconds give 8 units per second.
        speed = speed / ((Time.time - timeStart) / Time.timeScale);
      }
      else
        speed.Set(0, 0);

      isDrag = false;
    }

    if (isDrag && InputManager.GetMouseButton(0)) {
      if (isMousePosLast) {
        var deltaScreenPos = new Vector2();

        deltaScreenPos.x = (InputManager.mousePosition.x - mousePosLast.x) * guiScript.ratioScreenToWorld.x;
        deltaScreenPos.y = (InputManager.mousePosition.y - mousePosLast.y) * guiScript.ratioScreenToWorld.y;

        // Pulling further past an edge moves the area at half speed.
        if ((boundsDelta.x < 0 && deltaScreenPos.x < 0) || (boundsDelta.x > 0 && deltaScreenPos.x > 0))
          deltaScreenPos.x *= 0.5f;
        if ((boundsDelta.y < 0 && deltaScreenPos.y < 0) || (boundsDelta.y > 0 && deltaScreenPos.y > 0))
          deltaScreenPos.y *= 0.5f;

        // An axis whose area fits inside the panel does not move unless scrollXAxis or scrollYAxis
        // forces it.
        if (scrollAreaSize.x <= scrollPanelSize.x && !scrollXAxis)
          deltaScreenPos.x = 0;
        if (scrollAreaSize.y <= scrollPanelSize.y && !scrollYAxis)
          deltaScreenPos.y = 0;

        scroll.Translate(deltaScreenPos.x, deltaScreenPos.y, 0);

        speedStack.Add(deltaScreenPos);

        // Dropping the oldest delta advances timeStart by one frame, so the averaging window stays
        // near the kept deltas.
        if (speedStack.Count > 10) {
          speedStack.RemoveAt(0);
          timeStart = timeStart + Time.deltaTime;
        }

        if (deltaScreenPos.x != 0 || deltaScreenPos.y != 0)
          BroadcastMessage("ParentOnDrag", SendMessageOptions.DontRequireReceiver);
      }

      mousePosLast = InputManager.mousePosition;
      isMousePosLast = true;
    }
    else {
      // The spring pulls against the overshoot with strength resistanceBounds; while the area
      // still moves outward, it only decelerates it.
      var accel = -accelBoundsCoef * boundsDelta;

      if (scrollAreaSize.x <= scrollPanelSize.x && !scrollXAxis)
        accel.x = 0;
      if (scrollAreaSize.y <= scrollPanelSize.y && !scrollYAxis)
        accel.y = 0;

      if (accel != Vector2.zero) {
        // Once the speed points back toward the bounds, it is replaced by a return speed
        // proportional to the distance, at least returnSpeedMin. The area snaps into place when
        // the next step would pass the edge.
        if (accel.x != 0 && accel.y != 0 && Vector2.Dot(speed, accel) > 0) {
          speed = -returnSpeedCoef * boundsDelta;

          if (speed.magnitude < returnSpeedMin)
            speed = speed.normalized * returnSpeedMin;

          if (boundsDelta.magnitude < speed.magnitude * Time.deltaTime) {    
            speed.Set(0, 0);
            scroll.Translate(-boundsDelta);
          }
        }
        else if (accel.x != 0 && speed.x * accel.x > 0) {
          // Single-axis return: boundsDelta.x of -0.5 with returnSpeed 1 gives speed.x 0.5, and
          // distances below 0.1 still return at 0.1. The other axis keeps its spring, or loses
          // speed to friction.
          speed.x = -returnSpeedCoef * System.Math.Sign(boundsDelta.x) * System.Math.Max(System.Math.Abs(boundsDelta.x), 0.1f);
          if (System.Math.Abs(boundsDelta.x) < System.Math.Abs(speed.x * Time.deltaTime)) {
            speed.x = 0;
            scroll.Translate(new Vector2(-boundsDelta.x, 0));
          }

          if (accel.y != 0)
            speed.y = speed.y + accel.y * Time.deltaTime;
          else {
            var frict = accelFrictCoef * System.Math.Sign(speed.y) * Time.deltaTime;

            if (System.Math.Abs(speed.y) > System.Math.Abs(frict))
              speed.y = speed.y - frict;
            else
              speed.y = 0;
          }
        }
          
        else if (accel.y != 0 && speed.y * accel.y > 0) {
          speed.y = -returnSpeedCoef * System.Math.Sign(boundsDelta.y) * System.Math.Max(System.Math.Abs(boundsDelta.y), 0.1f);
          if (System.Math.Abs(boundsDelta.y) < System.Math.Abs(speed.y * Time.deltaTime)) {
            speed.y = 0;
            scroll.Translate(new Vector2(0, -boundsDelta.y));
          }

          if (accel.x != 0)
            speed.x = speed.x + accel.x * Time.deltaTime;
          else {
            var frict = accelFrictCoef * System.Math.Sign(speed.x) * Time.deltaTime;

            if (System.Math.Abs(speed.x) > System.Math.Abs(frict))
              speed.x = speed.x - frict;
            else
              speed.x = 0;
          }
        }
        else
          speed = speed + accel * Time.deltaTime;
      }
      else {
        // Within bounds, friction removes accelFrictCoef per second along the direction of motion,
        // and stops the area rather than reversing it.
        var frict = accelFrictCoef * speed.normalized * Time.deltaTime;

        if (speed.magnitude > frict.magnitude)
          speed = speed - frict;
        else
          speed.Set(0, 0);
      }

      if (speed != Vector2.zero)
        scroll.Translate(speed.x * Time.deltaTime, speed.y * Time.deltaTime, 0);

      // Input has to be armed again by a later raycast hit on this panel.
      if (this.collider) {
        isInput = false;
      }
    }
  }

  internal override void AOnEnable() {
    isMousePosLast = false;
    mousePosLast = new Vector3();
    speed = new Vector2();

    speedStack = new List<Vector2>();

    timeStart = 0;
  }

  /// <summary>
  /// scroll is a normalized position. With pivot.y 0, area height 200 and panel height 100,
  /// scroll.y 1 gives a local y of -50 before scaling to world units, putting the area's top edge
  /// on the panel's top edge. The edge test then clamps the result so no gap opens.
  /// </summary>
  public void ScrollToPos(Vector2 scroll) {
    var scrollArea = _transform.GetChild(0).GetComponent<ScrollAreaScript>();

    var posScreen = new Vector2();
    posScreen.x = ((0.5f * (pivot.x + 1) - scroll.x) * scrollArea.rect.width - 0.5f * rect.width) * guiScript.ratioScreenToWorld.x;
    posScreen.y = ((0.5f * (pivot.y + 1) - scroll.y) * scrollArea.rect.height + 0.5f * rect.height) * guiScript.ratioScreenToWorld.y;

    var posWorld = (Vector2)_transform.TransformPoint(posScreen);

    var boundsDelta = new Vector2();

    var dx = posWorld.x + 0.5f * scrollAreaSize.x - (_transform.position.x + 0.5f * scrollPanelSize.x);
    if (dx < 0)
      boundsDelta.x = dx;

    dx = posWorld.x - 0.5f * scrollAreaSize.x - (_transform.position.x - 0.5f * scrollPanelSize.x);
    if (dx > 0)
      boundsDelta.x = dx;

    var dy = posWorld.y + 0.5f * scrollAreaSize.y - (_transform.position.y + 0.5f * scrollPanelSize.y);
    if (dy < 0)
      boundsDelta.y = dy;

    dy = posWorld.y - 0.5f * scrollAreaSize.y - (_transform.position.y - 0.5f * scrollPanelSize.y);
    if (dy > 0)
      boundsDelta.y = dy;

    posWorld = posWorld - boundsDelta;

    scrollArea.transform.position = new Vector3(posWorld.x, posWorld.y, scrollArea.transform.position.z);
  }

  void OnRaycast(RaycastHit hit, Transform hitedTransform) {
    if (hitedTransform == _transform)
      isInput = true;
  }
}
