/*
 * Turns raycast hits on this object into press, click, release and drag notifications for the
 * AccessEventHandler components on the same GameObject. Start sorts those handlers into per-kind
 * lists, and OnEnable subscribes OnSomethingRaycasted when a collider is present. A left-button
 * press on the object fires press handlers; a later button-up on it fires click handlers, then
 * release handlers. LateUpdate clears hover, drops the press on any button-up, and lets a
 * DragObserver fire drag handlers.
 */
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.FSM;
using UnityEngine;

/// <summary>
/// This component centralize  of the HandleEvents of the GUI. It also observes the created events.
/// </summary>
[AddComponentMenu("ACCESS/Access Base")]
public sealed class AccessBase : MonoBehaviour
{
	[HideInInspector]
	public bool isOver;
	
	[HideInInspector]
	public List<AccessEventHandler> events = new List<AccessEventHandler>();
	
	[HideInInspector]public bool HideAllClosedInspectors = false;
	
	Transform _transform;

	#region Events

	List<AccessOnClick> _obvobexGuiOnClick;
	List<AccessOnPress> _obvobexGuiOnPress;
	List<AccessOnRelease> _obvobexGuiOnRelease;
	List<AccessOnMouseDrag> _obvobexGuiOnDrag;

	#endregion

	bool _pressed = false;
	
	DragObserver dragObserver;

	#region MonoBehaviour Methods

	private void Start()
	{
		_transform = transform;
		events.Clear ();
		_obvobexGuiOnClick = null;
		_obvobexGuiOnPress = null;
		_obvobexGuiOnRelease = null;
		_obvobexGuiOnDrag = null;
		foreach (var e in GetComponents<AccessEventHandler>()) {
			events.Add (e);
		}

		for( int i = 0, imax = events.Count; i < imax; i++)
		{
			var eventHandler = events[i];
			if( eventHandler == null )
			{
				continue;
			}

			// This is an exact type comparison, so a subclass of AccessOnClick or of the other
			// handler types goes into no list and gets no events from this component.
			if( eventHandler.GetType() == typeof( AccessOnClick ) )
			{
				if( _obvobexGuiOnClick == null )
				{
					_obvobexGuiOnClick = new List<AccessOnClick>();
				}

				_obvobexGuiOnClick.Add( eventHandler as AccessOnClick );
			}
			else if( eventHandler.GetType() == typeof( AccessOnPress ) )
			{
				if( _obvobexGuiOnPress == null )
				{
					_obvobexGuiOnPress = new List<AccessOnPress>();
				}

				_obvobexGuiOnPress.Add( eventHandler as AccessOnPress );
			}
			else if( eventHandler.GetType() == typeof( AccessOnRelease ) )
			{
				if( _obvobexGuiOnRelease == null )
				{
					_obvobexGuiOnRelease = new List<AccessOnRelease>();
				}

				_obvobexGuiOnRelease.Add( eventHandler as AccessOnRelease );
			}
			else if( eventHandler.GetType() == typeof( AccessOnMouseDrag ) )
			{
				if( _obvobexGuiOnDrag == null )
				{
					_obvobexGuiOnDrag = new List<AccessOnMouseDrag>();

				}
	
				_obvobexGuiOnDrag.Add( eventHandler as AccessOnMouseDrag );
				// The observer shares the drag list, so handlers added later in this loop are seen
				// too. Its threshold is 10 units of Input.mousePosition.
				dragObserver = new DragObserver( _obvobexGuiOnDrag , 10 );
	
				Manager.MessageRegister(this , "OnDragStop" ,dragObserver.OnMouseUp);
			}
		}
	}
	
	void OnEnable()
	{
		if( collider )
		{
			Manager.MessageRegister<RaycastHit, Transform>( this , "AGUI_OnSomethingRaycasted" , OnSomethingRaycasted );
		}
	}

	/// <summary>
	/// Removes the OnEnable subscription so a disabled object stops reacting to raycast messages.
	/// </summary>
	void OnDisable()
	{
		Unregister();
	}

	private void Unregister()
	{
		Manager.MessageUnRegister<RaycastHit, Transform>( this , "AGUI_OnSomethingRaycasted" , OnSomethingRaycasted );
	}
	
	// In LateUpdate because of RaycastManager
	void LateUpdate()
	{
		// Reset isOver flag
		isOver = false;

		// A button-up anywhere ends the press, even when it happened away from the object.
		if (Input.GetMouseButtonUp(0))
			_pressed = false;

		if (dragObserver != null)
			dragObserver.Update ();
	}


    /// <summary>
    /// Cancels a pending press, so the next button-up over the object fires no click or release.
    /// </summary>
    void ParentOnDrag()
    {
        _pressed = false;
    }

    #endregion

    #region Callbacks
    
    private class DragObserver
	{
		List<AccessOnMouseDrag> _obvobexGuiOnDrag;
		Vector2 startDragMousePos;
		bool isMouseDown = false;
		float distanceToStartDrag = 10f;

		public DragObserver( List<AccessOnMouseDrag> _obvobexGuiOnDrag , float distanceToStartDrag )
		{
			this.distanceToStartDrag = distanceToStartDrag;
			this._obvobexGuiOnDrag = _obvobexGuiOnDrag;
			FSMCore.SetStateActive(FSMStates.Mouse_Mobile_OnDragDisable, this);
		}

		public void OnMouseDown()
		{
			startDragMousePos = Input.mousePosition;
			isMouseDown = true;
		}
		
		/// <summary>
		/// Called after a click and on the OnDragStop message. It ends drag tracking and returns
		/// the FSM to the drag-disabled state only if dragging had begun.
		/// </summary>
		public void OnMouseUp()
		{
			isMouseDown = false;
			if (FSMCore.IsActive (FSMStates.Mouse_Mobile_OnDragEnable)) {
				FSMCore.SetStateActive(FSMStates.Mouse_Mobile_OnDragDisable, this);
			}
		}

		public void Update()
		{
			if(!isMouseDown)
				return;
			
			// For example, with the press at (100,100), a pointer at (106,108) is 10 units away,
			// which is not below 10, so dragging starts; at (103,104), 5 units away, it does not.
			if( Vector2.Distance( startDragMousePos , Input.mousePosition ) < distanceToStartDrag  )
				return;
		

			// The state switch happens only on the first qualifying frame. Drag handlers then fire
			// every frame while the button stays down.
			if (FSMCore.IsActive (FSMStates.Mouse_Mobile_OnDragDisable)) {
				FSMCore.SetStateActive(FSMStates.Mouse_Mobile_OnDragEnable, this);
			}

			if( _obvobexGuiOnDrag != null )
			{
				for( int i = 0 , imax = _obvobexGuiOnDrag.Count ; i < imax ; i++ )
				{
					_obvobexGuiOnDrag[i].OnEvent();
				}
			}
		}
	}

	void OnSomethingRaycasted( RaycastHit hit, Transform hitedTransform )
	{
		if( hitedTransform != _transform )
		{
			isOver = false;
			return;
		}
		
		// Set isOver flag
		isOver = true;
		

		
		if( Input.GetMouseButtonDown( 0 ) )
		{
			// The start point is recorded before the multi-touch check, so drag tracking can begin
			// even when the press itself is ignored.
			if (dragObserver != null) {
				dragObserver.OnMouseDown();
			}

			if (Input.touchCount > 1) {
								return;
				}
			_pressed = true;
			
			if( _obvobexGuiOnPress != null )
			{
				for( int i = 0 , imax = _obvobexGuiOnPress.Count ; i < imax ; i++ )
				{
					_obvobexGuiOnPress[i].OnEvent();
				}
			}
		}
		else
		{
			// Click and release require a press that began on this object, so a button-up after
			// pressing elsewhere does nothing here.
			if( Input.GetMouseButtonUp( 0 ) && _pressed )
			{

				if (Input.touchCount > 1) {
						return;
						}
					
					
				if( _pressed )
				{

						if( _obvobexGuiOnClick != null )
						{
							for( int i = 0 , imax = _obvobexGuiOnClick.Count ; i < imax ; i++ )
							{
								_obvobexGuiOnClick[i].OnEvent();
							}
						}

					if (dragObserver != null) {
						dragObserver.OnMouseUp();
				}
				}
				_pressed = false;

			
				if( _obvobexGuiOnRelease != null )
				{
					for( int i = 0 , imax = _obvobexGuiOnRelease.Count ; i < imax ; i++ )
					{
						_obvobexGuiOnRelease[i].OnEvent();
					}
				}

			}
		}
	}

	#endregion
}
