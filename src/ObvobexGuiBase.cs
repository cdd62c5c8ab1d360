/*
 * Turns raycast hits delivered through the message manager into press, click and release calls on
 * handler components on the same object. Start gathers every ObvobexGUIEventHandler on the object
 * and sorts them by exact type into three lists. OnEnable subscribes OnSomethingRaycasted only
 * when a collider is present, and OnDisable unsubscribes. Each hit on this transform sets isOver,
 * which LateUpdate clears, and a press that starts over the object is held in _pressed so that a
 * later button-up over it fires click and then release handlers.
 */
using UnityEngine;
using System.Collections.Generic;

using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Manager = Obvobex.AGUI.Message.Manager;

/// <summary>
/// Аля "боевая" плашка=)
/// 
/// </summary>
public sealed class ObvobexGuiBase : MonoBehaviour
{
#region PUBLIC MEMBERS

	/// <summary>
	/// isOver holds true only from a hit on this object until the next LateUpdate.
	/// </summary>
	[HideInInspector]
	public bool
		HideAllClosedInspectors	= false 			// Скрыть все закрытые инспекторы
		,
		isOver					= false 			// Не баг, а фича, для драга-дропа.
	;

	[HideInInspector]
	/// Все виджеты что есть тут.
	public List<ObvobexGUIEventHandler> events		= new List<ObvobexGUIEventHandler>();

#endregion PUBLIC MEMBERS END

#region PRIVATE MEMBERS

	private	Transform 		_transform		;	
	/// <summary>
	/// Set on button-down over the object and cleared on button-up or by ParentOnDrag; click
	/// handlers run only if it is still set on release.
	/// </summary>
	private bool			_pressed		= false;

	private	List<ObvobexGuiOnClick>		_obvobexGuiOnClick;
	private	List<ObvobexGuiOnPress>		_obvobexGuiOnPress;
	private	List<ObvobexGuiOnRelease>	_obvobexGuiOnRelease;

#endregion PRIVATE MEMBERS

	void Start()
	{
		_transform = this.transform;

		events.Clear();
		_obvobexGuiOnClick = null;
		_obvobexGuiOnPress = null;
		_obvobexGuiOnRelease = null;

		// Все скрипты с обработкой эвентов.		
		foreach (ObvobexGUIEventHandler handler in GetComponents<ObvobexGUIEventHandler>())
		{		
			events.Add(handler);
		}

		// Раскидываем скрипты по спискам.

		int count = events.Count;

		// Matching uses the exact runtime type, so subclasses of the three handler types join no
		// list; a list stays null when no handler of its type exists, which the dispatch checks
		// for.
		for (int i = 0; i < count; i++) 
		{
			ObvobexGUIEventHandler	handler = events[i];

			if (handler == null)
				continue;

			if (handler.GetType() == typeof(ObvobexGuiOnClick))  
			{
				if (_obvobexGuiOnClick == null) 
					_obvobexGuiOnClick = new List<ObvobexGuiOnClick>();

				_obvobexGuiOnClick.Add(handler as ObvobexGuiOnClick);
			}
			else if (handler.GetType() == typeof(ObvobexGuiOnPress))  
			{
				if (_obvobexGuiOnPress == null) 
					_obvobexGuiOnPress = new List<ObvobexGuiOnPress>();

				_obvobexGuiOnPress.Add(handler as ObvobexGuiOnPress);
			}
			else if (handler.GetType() == typeof(ObvobexGuiOnRelease))  
			{
				if (_obvobexGuiOnRelease == null) 
					_obvobexGuiOnRelease = new List<ObvobexGuiOnRelease>();

				_obvobexGuiOnRelease.Add(handler as ObvobexGuiOnRelease);
			}
		}
	}
	
	void OnEnable() 
	{
		// Without a collider the object never subscribes and so never receives hits.
		if (collider)
			Manager.MessageRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnSomethingRaycasted);
	}
	
	void OnDisable() 
	{
		Unregister();
	}

	void Unregister()
	{
		Manager.MessageUnRegister<RaycastHit, Transform>(this, "AGUI_OnSomethingRaycasted", OnSomethingRaycasted);
	}
	
	/// <summary>
	/// Runs after the frame's raycast messages, so isOver reflects only the current frame.
	/// </summary>
	void LateUpdate()
	{
		isOver = false;

		// A button-up anywhere ends the press, even when it happened away from the object.
		if (Input.GetMouseButtonUp(0))
			_pressed = false;
	}

	void ParentOnDrag()
	{
		//Forbid pressing for click event and allow it for dragging.
		_pressed = false; 
	}

	/// <summary>
	/// Method calls cyclically from Raycaster,gathers all sended by Raycaster RaycastHits and Transforms and checks them.
	/// </summary>
	/// <param name="hit">RaycastHit found by Raycaster.</param>
	/// <param name="hitedTransform">Transform found by Raycaster.</param>
	/// <returns>
	/// </returns>
	private void OnSomethingRaycasted(RaycastHit hit, Transform hitedTransform)
	{
		if (hitedTransform != _transform)
		{
			isOver = false;
			return;
		}//if (hitedTransform != _transform)

		isOver = true;

		if (Input.GetMouseButtonDown(0))
		{
			// With more than one touch the press is ignored and _pressed keeps its value.
			if (Input.touchCount > 1)
				return;

			_pressed = true;

			if (_obvobexGuiOnPress != null)
			{
				for (int i = _obvobexGuiOnPress.Count, index = 0; index < i; index++)
				{
					_obvobexGuiOnPress[index].OnEvent();		
				}//for (int i
			}
		}
		else if (Input.GetMouseButtonUp(0) && _pressed)
		{
			if (Input.touchCount > 1)
				return;


			if (_pressed)
			{
				if (_obvobexGuiOnClick != null)
				{
					for (int i = _obvobexGuiOnClick.Count, index = 0; index < i; index++)
					{
						_obvobexGuiOnClick[index].OnEvent();		
					}//for (int i
				}
			}

			// Cleared before release handlers run, so they always see the press as finished.
			_pressed = false;
				

			if (_obvobexGuiOnRelease != null)
			{
				for (int i = _obvobexGuiOnRelease.Count, index = 0; index < i; index++)
				{
					_obvobexGuiOnRelease[index].OnEvent();		
				}//for (int i
			}
		}//if (Input.GetMouseButtonDown(0))
	}


}
