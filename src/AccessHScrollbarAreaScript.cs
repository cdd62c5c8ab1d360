/*
 * Lets a horizontal scrollbar's track report presses. A left mouse press while input is on is
 * turned into a world point at the track's depth and broadcast as an area-click message, which the
 * handle under this track uses to jump. With a collider, input follows raycast messages naming
 * this transform; without one, input stays on.
 */
using ACCESS;
using ACCESS.Attributes;
using ACCESS.Message;
using ACCESS.FSM;
using UnityEngine;

[ Group( "Layout/Scrollbars/HScrollbar Area" ) ]
public class AccessHScrollbarAreaScript : AccessStyleScript
{
  bool isInput = false;

  public override void Parse( AccessLayoutScript _parent, bool doParent = true )
  {
    // The track is only valid under an HScrollbar; any other parent triggers the hierarchy error
    // handler.
    if ( _parent.type != AccessLayoutType.HScrollbar )
    {
      HandleHierarchyError( AccessLayoutType.HScrollbar );
    }

    type = AccessLayoutType.HScrollbarArea;
    base.Parse( _parent, true );
    ParseChildren();
  }

  void Start()
  {
    if ( _Collider( false ) )
    {
      Manager.MessageRegister<RaycastHit, Transform>( this, "AGUI_OnSomethingRaycasted", OnRaycast );
    }
    else
    {
      isInput = true;
    }    
  }

  void Update()
  {
    // When FSM gating is on and none of its states is active, the track ignores input.
    if ( usingFsm && !FSMCore.IsAnyStateActive( fsmStates ) )
    {
      return;
    }
    

    if ( isInput )
    {
      if ( AccessInputManager.GetMouseButtonDown( 0 ) )
      {
        Vector2 mousePos = guiScript.guiCamera.ScreenToWorldPoint( new Vector3( AccessInputManager.mousePosition.x,
          AccessInputManager.mousePosition.y, _Transform().position.z ) );
        Manager.MessageCall( this, MessageName.Access_GUILayout_HScrollbarAreaClick, this, mousePos );
      }

      if ( _Collider( false ) )
      {
        isInput = false;
      }
    }
  }

  void OnDestroy()
  {
    if ( _Collider( false ) )
    {
      Manager.MessageUnRegister<RaycastHit, Transform>( this, "AGUI_OnSomethingRaycasted", OnRaycast );
    }
  }

  void OnRaycast( RaycastHit hit, Transform hitedTransform )
  {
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
