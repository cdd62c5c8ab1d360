/*
 * Base of every Obvobex.AGUI action: a ScriptableObject that its event handler runs with DoAction.
 * The handler binds itself to the action (InitInRuntime) before the first run; an action runs only
 * while one of its fsmStates is valid (or it has none), after its waitBeforeAction. Each action
 * has a <Action>Compensator that keeps its fields as a plain record.
 */
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;

namespace Obvobex.AGUI.Action
{
	public abstract class ObvobexGUIActionBase : ScriptableObject
	{
		/// <summary>
		/// A UIN as hex text, which Unity can serialize.
		/// </summary>
		[HideInInspector]
		public string id;
		[HideInInspector]
		public bool isOpenedInEditor = false;
		[HideInInspector]
		public bool inAction = false;
		public FSMStates[] fsmStates;
		public float waitBeforeAction = 0f;

		[HideInInspector]
		public ObvobexGUIEventHandler handler;

		public abstract void DoAction(params object[] data);

		public virtual void InitInRuntime(ObvobexGUIEventHandler handler)
		{
			this.handler = handler;
		}

		public virtual void InitInEditor(ObvobexGUIEventHandler handler)
		{
			this.handler = handler;
		}

		public GameObject GetGameObject()
		{
			return handler != null ? handler.gameObject : null;
		}
	}
}
