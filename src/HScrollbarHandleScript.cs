/*
 * Drives a horizontal scrollbar thumb that stays in step with a scroll view's content area,
 * reached through the chain area → scrollbar → scroll view. Its width is the visible share of the
 * content as a percentage of the track. Each Update resizes the thumb when either width changes
 * and repositions it whenever the content's local x moves. Dragging the thumb, clicking the track
 * and holding the side buttons move the content instead, then record its x so the next Update
 * leaves the thumb alone.
 */
using UnityEngine;
using Obvobex.AGUI.VisionData;

[Obvobex.AGUI.Attributes.Group("Layout/Scrollbars/HScrollbar Handle")]
public class HScrollbarHandleScript : StyleScript
{
    #region Public Methods

    /// <summary>
    /// The percentage width is set before base.Parse so the base class builds the rect from it; a
    /// parent other than an HScrollbar area goes to HandleHierarchyError.
    /// </summary>
    public override void Parse(LayoutScript _parent, bool doParent = true)
    {
        if (_parent.type != LayoutType.HScrollbarArea)
        {
            HandleHierarchyError (LayoutType.HScrollbarArea);
        }
        
        // Getting values
        scrollView = (ScrollViewScript)_parent.parent.parent;
        // The cast assumes the parent chain area → scrollbar → scroll view; the widths read here
        // are in screen pixels.
        scrollPanelWidth = scrollView.scrollPanel.rect.width;
        scrollAreaWidth = scrollView.scrollArea.rect.width;
        
        // Setting rect
        widthUnits = LayoutScript.Units.PERCENTS;
        // This is the visible share of the content, capped at the full track: panel 200 and area
        // 800 give 25%, while an area of 150 gives min(1.33, 1) = 100%.
        width = Mathf.Min(scrollPanelWidth / scrollAreaWidth, 1.0f) * 100.0f;
        
        type = LayoutType.HScrollbarHandle;
        base.Parse (_parent);

        // Useful only for some cases if we have horizontal-sized hscrollbar thumb
        if (rect.width < rect.height)
        {
            rect.width = rect.height;
        }

        ParseChildren ();
    }

    /// <summary>
    /// Repeats the pixel widths from Parse, converts them to world units for OnLeft and OnRight,
    /// and caches the two transforms that Update and the handlers move.
    /// </summary>
    public override void Init ()
    {
        // Getting values
        scrollView = (ScrollViewScript)parent.parent.parent;
        scrollPanelWidth = scrollView.scrollPanel.rect.width;
        scrollAreaWidth = scrollView.scrollArea.rect.width;
        
        // World values
        scrollPanelWidthW = scrollPanelWidth * guiScript.ratioScreenToWorld.x;
        scrollAreaWidthW = scrollAreaWidth * guiScript.ratioScreenToWorld.x;

        scrollPanelTransform = scrollView.scrollPanel.transform;
        scrollAreaTransform = scrollView.scrollArea.transform;
    }

    void Start()
    {
        Init ();

        // Collider
        if (collider)
        {
            // Without a collider, isInput stays true permanently; with one, OnRaycast sets it on
            // each raycast message.
            Obvobex.AGUI.Message.Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", new Obvobex.AGUI.Message.Manager.AllInOne<RaycastHit, Transform>(OnRaycast));
        }
        else
        {
            // If no collider - independent panel. Input always is true
            isInput = true;
        }
        
        // Subscribing for message from left button
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarLButtonDown", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnLButtonDown));
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarLButtonUp", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnLButtonUp));
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarLButton", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnLButton));
        
        // Subscribing for message from right button
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarRButtonDown", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnRButtonDown));
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarRButtonUp", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnRButtonUp));
        Obvobex.AGUI.Message.Manager.MessageRegister<ButtonBaseScript>(this, "HScrollbarRButton", new Obvobex.AGUI.Message.Manager.AllInOne<ButtonBaseScript>(OnRButton));
        
        // Subscribing for message from scrollbar area
        Obvobex.AGUI.Message.Manager.MessageRegister<HScrollbarAreaScript, Vector2>(this, "HScrollbarAreaClick", new Obvobex.AGUI.Message.Manager.AllInOne<HScrollbarAreaScript, Vector2>(OnAreaClick));
    }

    void Update()
    {        
        // FSM		
        if (usingFsm && !Obvobex.AGUI.FSM.FSMCore.IsAnyStateValid(fsmStates)) return;

        // Updating position on bounds if size of scrollPanel or scrollArea was changed
        bool _isSizesUpdated = false;
        // Exact float comparison against the cached pixel widths, so any change in either rect
        // resizes the thumb and forces the repositioning below.
        if (scrollAreaWidth != scrollView.scrollArea.rect.width || scrollPanelWidth != scrollView.scrollPanel.rect.width)
        {
            _isSizesUpdated = true;
            scrollPanelWidth = scrollView.scrollPanel.rect.width;
            scrollAreaWidth = scrollView.scrollArea.rect.width;
            scrollPanelWidthW = scrollPanelWidth * guiScript.ratioScreenToWorld.x;
            scrollAreaWidthW = scrollAreaWidth * guiScript.ratioScreenToWorld.x;
            
            // Recalculating rect
            widthUnits = LayoutScript.Units.PERCENTS;
            width = Mathf.Min(scrollPanelWidth / scrollAreaWidth, 1.0f) * 100.0f;
            Recreate ();
        }
        
        // Correcting position
        if (_isSizesUpdated || scrollAreaX != scrollAreaTransform.localPosition.x)
        {
            scrollAreaX = scrollAreaTransform.localPosition.x;
            
            // Maps the content's local x to a ratio from -1 (thumb at the left end) to 1 (right
            // end). With pivot.x 0, area 800, panel 200 and 0.01 world units per pixel: x = -3
            // gives -2·(-3)/600/0.01 = 1, and x = 3 gives -1. So moving the content left moves the
            // thumb right.
            float _ratio = -2 * (scrollAreaX - 0.5f * scrollView.scrollArea.pivot.x * scrollAreaWidth * guiScript.ratioScreenToWorld.x) / (scrollAreaWidth - scrollPanelWidth) / guiScript.ratioScreenToWorld.x;
            // Equal area and panel widths make the divisor zero. Then 0/0 yields NaN, treated as
            // centered, while a nonzero numerator yields an infinity that the clamp turns into ±1.
            if (float.IsNaN(_ratio))
            {
                _ratio = 0.0f;
            }
            if (_ratio > 1.0f)
            {
                _ratio = 1.0f;
            }
            else if (_ratio < -1.0f)
            {
                _ratio = -1.0f;
            }
            
            // The thumb travels over half the free track on each side of center: a track of 300
            // and a thumb of 75 at ratio 0.01 give ±1.125 world units.
            float _posX = _ratio * 0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x;
            _transform.localPosition = new Vector3(_posX, _transform.localPosition.y, _transform.localPosition.z);
        }
        
        // CHECK PRESSED
        if (isInput && InputManager.GetMouseButtonDown(0))
        {
            // Get mouse world position
            Vector2 _mouseWorld = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));
            
            // Local coords
            mouseLocal = _transform.InverseTransformPoint(_mouseWorld);
            
            // mouseLocal keeps where inside the thumb the press landed; dragging subtracts that
            // offset, so the thumb does not jump under the cursor.
            isDrag = true;
        }

        // CHECK UNPRESSED
        if (InputManager.GetMouseButtonUp(0))
        {
            // Make normal
            State = style.normal;
            
            // Any release ends the drag and restores the normal style, whether or not the pointer
            // is over the thumb.
            isDrag = false;
        }
        
        // DRAGGING
        if (isDrag && InputManager.GetMouseButton(0))
        {
            // Get mouse world position
            Vector2 _mouseWorld = guiScript.guiCamera.ScreenToWorldPoint(new Vector3(InputManager.mousePosition.x, InputManager.mousePosition.y, _transform.position.z));

            // Mouse in parent local coords
            Vector2 _mouseParentLocal = _transform.parent.InverseTransformPoint(_mouseWorld);
            
            // Get transform local pos x
            float _locPosX = _mouseParentLocal.x - mouseLocal.x;

            // Zero or negative free travel means the thumb fills the track. Then nothing moves,
            // which also keeps the ratio below from dividing by zero.
            if (0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x > 0)
            {
                // Clamping
                if (_locPosX > 0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x)
                {
                    _transform.localPosition = new Vector3(0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x, _transform.localPosition.y, _transform.localPosition.z);
                }
                else if (_locPosX < -0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x)
                {
                    _transform.localPosition = new Vector3(-0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x, _transform.localPosition.y, _transform.localPosition.z);
                }
                else
                {
                    _transform.localPosition = new Vector3(_locPosX, _transform.localPosition.y, _transform.localPosition.z);
                }
                
                // Calculation scrollArea position and setting it
                float _ratio = _locPosX / (0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x);
                // The thumb position was clamped above but _locPosX was not, so the ratio needs
                // its own clamp to ±1.
                if (_ratio > 1.0f)
                {
                    _ratio = 1.0f;
                }
                else if (_ratio < -1.0f)
                {
                    _ratio = -1.0f;
                }
                // Inverse of the size-check mapping. With pivot.x 0, area 800, panel 200 and 0.01,
                // ratio 1 gives (−400 + 100)·0.01 = −3 and ratio −1 gives 3, which puts the
                // content's right or left edge on the panel's edge.
                scrollAreaX = ((0.5f * (scrollView.scrollArea.pivot.x - _ratio) * scrollAreaWidth + 0.5f * _ratio * scrollPanelWidth) * guiScript.ratioScreenToWorld.x);
                // Storing scrollAreaX means the next Update finds it equal to the transform's x
                // and keeps the thumb where the drag put it.
                scrollAreaTransform.localPosition = new Vector3(scrollAreaX, scrollAreaTransform.localPosition.y, scrollAreaTransform.localPosition.z);
            }
            
            // Make active
            State = style.active;
        }
        else
        {
            // If with collider - reset input on update end
            // With collider isInput state updates in OnRaycast
            if (collider)
            {
                isInput = false;
            }
        }
    }
    
    /// <summary>
    /// Works in world space: shifts the content right by deltaScrollButtons.x, then compares the
    /// content's left edge with the panel's left edge. With pivot 0, content 8 wide, panel 2 wide
    /// at 0 and step 0.5, content at 2.9 moves to 3.4. Its left edge at −0.6 passes the panel edge
    /// at −1 by 0.4, so it is pulled back to 3.0.
    /// </summary>
    private void OnLeft()
    {
        // calc scrolling on position in deltaScrollButtons
        float _newPosX = scrollAreaTransform.position.x + scrollView.deltaScrollButtons.x;

        // check on bounds
        float _diffX = _newPosX - 0.5f * (1.0f + scrollView.scrollArea.pivot.x) * scrollAreaWidthW - (scrollPanelTransform.position.x - 0.5f * scrollPanelWidthW);
        if (_diffX > 0)
        {
            _newPosX -= _diffX;
        }
        // setting position to scrollArea
        scrollAreaTransform.position = new Vector3(_newPosX, scrollAreaTransform.position.y, scrollAreaTransform.position.z);
    }
    
    /// <summary>
    /// Mirror of OnLeft: shifts the content left and, if its right edge ends up inside the panel's
    /// right edge, pushes it back so the two edges meet.
    /// </summary>
    private void OnRight()
    {
        // calc scrolling on position in deltaScrollButtons
        float _newPosX = scrollAreaTransform.position.x - scrollView.deltaScrollButtons.x;

        // check on bounds
        float _diffX = _newPosX + 0.5f * (1.0f - scrollView.scrollArea.pivot.x) * scrollAreaWidthW - (scrollPanelTransform.position.x + 0.5f * scrollPanelWidthW);
        if (_diffX < 0)
        {
            _newPosX -= _diffX;
        }
        // setting position to scrollArea
        scrollAreaTransform.position = new Vector3(_newPosX, scrollAreaTransform.position.y, scrollAreaTransform.position.z);
    }

    #endregion

    #region Private Members

    private ScrollViewScript scrollView;
    
    // size of visible area
    private float scrollPanelWidth;
    // width of full mappable area
    private float scrollAreaWidth;
    
    // size of visible area in world coords
    private float scrollPanelWidthW;
    // width of full mappable area in world coords
    private float scrollAreaWidthW;
    
    // pos x of scrollArea for comparison with last value
    private float scrollAreaX;
    // transforms of visible and full mappable areas
    private Transform scrollPanelTransform;
    private Transform scrollAreaTransform;

    // mouse position in handle local coords at drag start
    private Vector2 mouseLocal = new Vector2();

    // timing
    private float timeButton;
    /// <summary>
    /// One repeat flag serves both buttons, so releasing either one clears it.
    /// </summary>
    private bool isRepeat = false;
    // time to first repeating
    private float timeStartRepeat = 0.3f;
    // time between repeatings
    private float timeRepeat = 0.03f;

    #endregion

    #region Events

    private bool isInput = false;
    private bool isDrag = false;

    void OnLButtonDown(ButtonBaseScript button)
    {
        timeButton = Time.time;
        OnLeft();
    }

    void OnLButton(ButtonBaseScript button)
    {
        float _diffTime = Time.time - timeButton;
        // For a press at t = 0, the next step comes once 0.3 s have passed, then one every 0.03 s.
        // Each held message yields at most one step, so the rate is also bounded by how often the
        // message arrives.
        if ((isRepeat && _diffTime >= timeRepeat) || (!isRepeat && _diffTime >= timeStartRepeat))
        {
            isRepeat = true;
            timeButton = Time.time;
            OnLeft();
        }
    }

    void OnLButtonUp(ButtonBaseScript button)
    {
        isRepeat = false;
    }

    void OnRButtonDown(ButtonBaseScript button)
    {
        timeButton = Time.time;
        OnRight();
    }

    void OnRButton(ButtonBaseScript button)
    {
        float _diffTime = Time.time - timeButton;
        if ((isRepeat && _diffTime >= timeRepeat) || (!isRepeat && _diffTime >= timeStartRepeat))
        {
            isRepeat = true;
            timeButton = Time.time;
            OnRight();
        }
    }

    void OnRButtonUp(ButtonBaseScript button)
    {
        isRepeat = false;
    }

    void OnAreaClick(HScrollbarAreaScript area, Vector2 pos)
    {
        // The click message carries its area, so a handle acts only on clicks from its own parent.
        if (!ReferenceEquals(area, parent)) return;
        // Unlike dragging, no grab offset is subtracted, so the thumb's center jumps to the click
        // point before clamping; the rest matches the drag path.
        Vector2 _pos = _transform.parent.InverseTransformPoint(pos);
        // Get transform local pos x
        float _locPosX = _pos.x;
        
        if (0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x > 0)
        {
            // Clamping
            if (_locPosX > 0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x)
            {
                _transform.localPosition = new Vector3(0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x, _transform.localPosition.y, _transform.localPosition.z);
            }
            else if (_locPosX < -0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x)
            {
                _transform.localPosition = new Vector3(-0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x, _transform.localPosition.y, _transform.localPosition.z);
            }
            else
            {
                _transform.localPosition = new Vector3(_locPosX, _transform.localPosition.y, _transform.localPosition.z);
            }
            
            // Calculation scrollArea position and setting it
            float _ratio = _locPosX / (0.5f * (parent.rect.width - rect.width) * guiScript.ratioScreenToWorld.x);
            if (_ratio > 1.0f)
            {
                _ratio = 1.0f;
            }
            else if (_ratio < -1.0f)
            {
                _ratio = -1.0f;
            }
            scrollAreaX = ((0.5f * (scrollView.scrollArea.pivot.x - _ratio) * scrollAreaWidth + 0.5f * _ratio * scrollPanelWidth) * guiScript.ratioScreenToWorld.x);
            scrollAreaTransform.localPosition = new Vector3(scrollAreaX, scrollAreaTransform.localPosition.y, scrollAreaTransform.localPosition.z);
        }
    }
    
    /// <summary>
    /// Input is granted only when the raycast hit this handle's own transform.
    /// </summary>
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

    #endregion
}
