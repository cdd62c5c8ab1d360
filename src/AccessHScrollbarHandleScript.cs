/*
 * Keeps a horizontal scrollbar handle and its scroll view's content in step. The handle's width is
 * the visible panel width as a percentage of the content width, capped at 100, and it is
 * recomputed when either width changes. Each frame the content's local x is mapped to a value in
 * -1..1, and the handle is placed along its track from that value. Dragging, track clicks and
 * arrow-button messages move the handle or the content, and the reverse mapping writes the content
 * position back. Parse and Init reach the scroll view as the handle's great-grandparent, so the
 * hierarchy ScrollView, HScrollbar, area, handle is assumed.
 */
using ACCESS;
using ACCESS.Attributes;
using ACCESS.Message;
using ACCESS.FSM;
using UnityEngine;
using System.Xml.Serialization;

[ Group( "Layout/Scrollbars/HScrollbar Handle" ) ]
public class AccessHScrollbarHandleScript : AccessStyleScript
{
  AccessScrollViewScript scrollView;
  /// <summary>
  /// Pixel widths of the visible panel and of the scrolled content, cached to detect resizes.
  /// </summary>
  float scrollPanelWidth;
  float scrollAreaWidth;

  /// <summary>
  /// The same widths in world units, used by the arrow-button steps.
  /// </summary>
  float scrollPanelWidthW;  
  float scrollAreaWidthW;
  
  /// <summary>
  /// Last seen content local x; a change moves the handle.
  /// </summary>
  float scrollAreaX;

  Transform scrollPanelTransform;
  Transform scrollAreaTransform;
  /// <summary>
  /// Grab point in the handle's local space, kept so a drag does not snap the handle's centre to
  /// the mouse.
  /// </summary>
  Vector2 mouseLocal = new Vector2();

  /// <summary>
  /// Time of the last step taken by an arrow button.
  /// </summary>
  float timeButton = 0;
  bool isRepeat = false;
  /// <summary>
  /// Seconds held before auto-repeat starts, then seconds between repeats.
  /// </summary>
  float timeStartRepeat = 0.3f;
  float timeRepeat = 0.03f;
  bool isInput = false;
  bool isDrag = false;


  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    if ( _parent.type != AccessLayoutType.HScrollbarArea )
    {
      HandleHierarchyError( AccessLayoutType.HScrollbarArea );
    }

    // The parent is the area, the area's parent is the HScrollbar, and its parent must be the
    // ScrollView.
    scrollView = (AccessScrollViewScript)_parent.parent.parent;

    scrollPanelWidth = scrollView.scrollPanel.rect.width;
    scrollAreaWidth = scrollView.scrollArea.rect.width;

    widthUnits = Units.PERCENTS;
    // A 200 px panel over 500 px content gives 40 percent; content narrower than the panel gives
    // 100.
    width = Mathf.Min( scrollPanelWidth / scrollAreaWidth, 1.0f ) * 100;

    type = AccessLayoutType.HScrollbarHandle;
    base.Parse( _parent, true );

    // Keeps the handle at least as wide as it is tall.
    if ( rect.width < rect.height )
    {
      rect.width = rect.height;
    }

    ParseChildren();
  }

  public override void Init()
  {
    // Caches the widths and transforms that Update reads, so it must run before the first Update;
    // Start calls it first.
    scrollView = (AccessScrollViewScript)parent.parent.parent;

    scrollPanelWidth = scrollView.scrollPanel.rect.width;
    scrollAreaWidth = scrollView.scrollArea.rect.width;

    scrollPanelWidthW = scrollPanelWidth * guiScript.ratioScreenToWorld.x;
    scrollAreaWidthW = scrollAreaWidth * guiScript.ratioScreenToWorld.x;

    scrollPanelTransform = scrollView.scrollPanel._Transform();
    scrollAreaTransform = scrollView.scrollArea._Transform();
  }

  void Start()
  {
    Init();

    if ( _Collider( false ) )
    {
      Manager.MessageRegister<RaycastHit, Transform>( this, "AGUI_OnSomethingRaycasted", OnRaycast );      
    }
    else
    {
      isInput = true;
    }

    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButtonDown, OnLButtonDown );
    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButtonUp, OnLButtonUp );
    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButton, OnLButton );
    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButtonDown, OnRButtonDown );
    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButtonUp, OnRButtonUp );
    Manager.MessageRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButton, OnRButton );
    Manager.MessageRegister<AccessHScrollbarAreaScript, Vector2>( this, MessageName.Access_GUILayout_HScrollbarAreaClick, OnAreaClick );
  }

  void Update()
  {
    if ( usingFsm && !FSMCore.IsAnyStateActive( fsmStates ) )
    {
      return;
    }

    bool isAreaChanged = false;

    // A resized panel or content resets the handle width and forces the position sync below.
    if ( scrollAreaWidth != scrollView.scrollArea.rect.width ||
      scrollPanelWidth != scrollView.scrollPanel.rect.width )
    {
      isAreaChanged = true;
      scrollPanelWidth = scrollView.scrollPanel.rect.width;
      scrollAreaWidth = scrollView.scrollArea.rect.width;

      scrollPanelWidthW = scrollPanelWidth * guiScript.ratioScreenToWorld.x;
      scrollAreaWidthW = scrollAreaWidth * guiScript.ratioScreenToWorld.x;

      widthUnits = Units.PERCENTS;
      width = Mathf.Min( scrollPanelWidth / scrollAreaWidth, 1.0f ) * 100;

      Recreate();
    }

    if ( isAreaChanged || scrollAreaX != scrollAreaTransform.localPosition.x )
    {
      scrollAreaX = scrollAreaTransform.localPosition.x;

      // This reverses the drag mapping: with pivot 0, content at x 0 gives 0, and content shifted
      // left by half the overflow in world units gives 1. With equal widths, 0/0 gives NaN, which
      // becomes 0, and a nonzero numerator gives infinity, which the clamp limits.
      float value = -2 * ( scrollAreaX - 0.5f * scrollView.scrollArea.pivot.x * scrollAreaWidth * guiScript.ratioScreenToWorld.x )
        / ( scrollAreaWidth - scrollPanelWidth ) / guiScript.ratioScreenToWorld.x;

      if ( float.IsNaN( value ) )
      {
        value = 0;
      }

      if ( value > 1 )
      {
        value = 1;
      }
      else if ( value < -1 )
      {
        value = -1;
      }

      // The handle travels half of (track width minus handle width) either side of the centre,
      // converted to world units.
      float posX = value * 0.5f * ( parent.rect.width - rect.width ) * guiScript.ratioScreenToWorld.x;
      _Transform().localPosition = new Vector3( posX, _Transform().localPosition.y, _Transform().localPosition.z );
    }

    if ( isInput )
    {
      if ( AccessInputManager.GetMouseButtonDown( 0 ) )
      {
        Vector2 mousePos = guiScript.guiCamera.ScreenToWorldPoint( new Vector3( AccessInputManager.mousePosition.x,
          AccessInputManager.mousePosition.y, _Transform().position.z ) );
        mouseLocal = _Transform().InverseTransformPoint( mousePos );

        // Only a press that lands while input is on starts a drag.
        isDrag = true;
      }
    }

    if ( AccessInputManager.GetMouseButtonUp( 0 ) )
    {
      // Releasing anywhere ends the drag and resets the look to NORMAL.
      State = AccessStyleState.NORMAL;
      isDrag = false;
    }

    if ( isDrag && AccessInputManager.GetMouseButton( 0 ) )
    {
      Vector2 currentMouseWorld = guiScript.guiCamera.ScreenToWorldPoint( new Vector3( AccessInputManager.mousePosition.x,
          AccessInputManager.mousePosition.y, _Transform().position.z ) );
      // Working in the track's space makes posX the handle centre that keeps the grab point under
      // the mouse.
      Vector2 currentMouseLocal = _Transform().parent.InverseTransformPoint( currentMouseWorld );

      float posX = currentMouseLocal.x - mouseLocal.x;
      float maxX = 0.5f * ( parent.rect.width - rect.width ) * guiScript.ratioScreenToWorld.x;

      // A handle as wide as its track cannot move, and the division by maxX below would fail.
      if ( maxX > 0 )
      {
        if ( posX > maxX )
        {
          _Transform().localPosition = new Vector3( maxX, _Transform().localPosition.y,
            _Transform().localPosition.z );
        }
        else if ( posX < -maxX )
        {
          _Transform().localPosition = new Vector3( -maxX, _Transform().localPosition.y,
            _Transform().localPosition.z );
        }
        else
        {
          _Transform().localPosition = new Vector3( posX, _Transform().localPosition.y,
            _Transform().localPosition.z );
        }

        // valueX uses the unclamped posX, hence its own clamp.
        float valueX = posX / maxX;

        if ( valueX > 1 )
        {
          valueX = 1;
        }
        else if ( valueX < -1 )
        {
          valueX = -1;
        }

        // With pivot 0, 500 px content, a 200 px panel and valueX 1, this gives 0.5*(-1)*500 +
        // 0.5*200 = -150 px, which is half the 300 px overflow, times the ratio; the sync step
        // maps that back to 1.
        scrollAreaX = ( 0.5f * ( scrollView.scrollArea.pivot.x - valueX ) * scrollAreaWidth +
          0.5f * valueX * scrollPanelWidth ) * guiScript.ratioScreenToWorld.x;

        scrollAreaTransform.localPosition = new Vector3( scrollAreaX,
          scrollAreaTransform.localPosition.y, scrollAreaTransform.localPosition.z );
      }

      State = AccessStyleState.ACTIVE;
    }
    else if ( _Collider( false ) )
    {
      // With a collider, input is cleared whenever no drag is held, so only a later raycast
      // message naming the handle lets the next press start a drag.
      isInput = false;
    }
  }

  void OnDestroy()
  {
    if ( _Collider( false ) )
    {
      Manager.MessageUnRegister<RaycastHit, Transform>( this, "AGUI_OnSomethingRaycasted", OnRaycast );          
    }
    
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButtonDown, OnLButtonDown );
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButtonUp, OnLButtonUp );
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarLButton, OnLButton );
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButtonDown, OnRButtonDown );
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButtonUp, OnRButtonUp );
    Manager.MessageUnRegister<AccessButtonBaseScript>( this, MessageName.Access_GUILayout_HScrollbarRButton, OnRButton );
    Manager.MessageUnRegister<AccessHScrollbarAreaScript, Vector2>( this, MessageName.Access_GUILayout_HScrollbarAreaClick, OnAreaClick );
  }

  void OnLeft()
  {
    // Moves the content by +deltaScrollButtons.x. If its pivot-adjusted left edge then lies right
    // of the panel's left edge, the excess is taken back so no gap opens.
    float x = scrollAreaTransform.position.x + scrollView.deltaScrollButtons.x;
    float deltaX = x - 0.5f * ( 1 + scrollView.scrollArea.pivot.x ) * scrollAreaWidthW - ( scrollPanelTransform.position.x - 0.5f * scrollPanelWidthW );
    if ( deltaX > 0 )
    {
      x -= deltaX;
    }

    scrollAreaTransform.position = new Vector3( x, scrollAreaTransform.position.y, scrollAreaTransform.position.z );
  }

  void OnRight()
  {
    // Mirror of OnLeft: it moves by -deltaScrollButtons.x and takes back any amount by which the
    // content's right edge falls short of the panel's right edge.
    float x = scrollAreaTransform.position.x - scrollView.deltaScrollButtons.x;
    float deltaX = x + 0.5f * ( 1 - scrollView.scrollArea.pivot.x ) * scrollAreaWidthW - ( scrollPanelTransform.position.x + 0.5f * scrollPanelWidthW );
    if ( deltaX < 0 )
    {
      x -= deltaX;
    }

    scrollAreaTransform.position = new Vector3( x, scrollAreaTransform.position.y, scrollAreaTransform.position.z );
  }

  void OnLButtonDown( AccessButtonBaseScript button )
  {
    // Every scrollbar button sends these messages; only a button whose grandparent is this
    // handle's scroll view acts.
    if ( scrollView == button.parent.parent )
    {
      timeButton = Time.time;
      OnLeft();
    }
  }

  void OnLButton( AccessButtonBaseScript button )
  {
    if ( scrollView == button.parent.parent )
    {
      float deltaTime = Time.time - timeButton;

      // Holding fires once on press, again after 0.3 s and then every 0.03 s. isRepeat is shared
      // by both buttons and is cleared on either release.
      if ( ( isRepeat && deltaTime >= timeRepeat ) ||
        ( !isRepeat && deltaTime >= timeStartRepeat ) )
      {
        isRepeat = true;
        timeButton = Time.time;

        OnLeft();
      }
    }
  }

  void OnLButtonUp( AccessButtonBaseScript button )
  {
    if ( scrollView == button.parent.parent )
    {
      isRepeat = false;
    }
  }

  void OnRButtonDown( AccessButtonBaseScript button )
  {
    if ( scrollView == button.parent.parent )
    {
      timeButton = Time.time;
      OnRight();
    }
  }

  void OnRButton( AccessButtonBaseScript button )
  {
    if ( scrollView == button.parent.parent )
    {
      float deltaTime = Time.time - timeButton;

      if ( ( isRepeat && deltaTime >= timeRepeat ) ||
        ( !isRepeat && deltaTime >= timeStartRepeat ) )
      {
        isRepeat = true;
        timeButton = Time.time;

        OnRight();
      }
    }
  }

  void OnRButtonUp( AccessButtonBaseScript button )
  {
    if ( scrollView == button.parent.parent )
    {
      isRepeat = false;
    }
  }

  void OnAreaClick( AccessHScrollbarAreaScript area, Vector2 pos )
  {
    if ( parent == area )
    {
      // Unlike a drag, a click makes the clicked point the handle centre directly, with no grab
      // offset.
      Vector2 handlePosLocal = _Transform().parent.InverseTransformPoint( pos );

      float posX = handlePosLocal.x;
      float maxX = 0.5f * ( parent.rect.width - rect.width ) * guiScript.ratioScreenToWorld.x;

      if ( maxX <= 0 )
      {
        return;
      }

      if ( posX > maxX )
      {
        _Transform().localPosition = new Vector3( maxX, _Transform().localPosition.y, _Transform().localPosition.z );
      }
      else if ( posX < -maxX )
      {
        _Transform().localPosition = new Vector3( -maxX, _Transform().localPosition.y, _Transform().localPosition.z );
      }
      else
      {
        _Transform().localPosition = new Vector3( posX, _Transform().localPosition.y, _Transform().localPosition.z );
      }


      float valueX = posX / maxX;

      if ( valueX > 1 )
      {
        valueX = 1;
      }
      else if ( valueX < -1 )
      {
        valueX = -1;
      }

      // This uses the same reverse mapping as the drag, so the content follows the handle's new
      // place.
      scrollAreaX = ( 0.5f * ( scrollView.scrollArea.pivot.x - valueX ) * scrollAreaWidth +
        0.5f * valueX * scrollPanelWidth ) * guiScript.ratioScreenToWorld.x;
      scrollAreaTransform.localPosition = new Vector3( scrollAreaX, scrollAreaTransform.localPosition.y, scrollAreaTransform.localPosition.z );
    }
  }

  void OnRaycast( RaycastHit hit, Transform hitedTransform )
  {
    // Any raycast that hits something else turns input off, so input is on only while the handle
    // was the last thing hit.
    if ( hitedTransform == _Transform() )
    {
      isInput = true;
    }
    else
    {
      isInput = false;
    }
  }
}
