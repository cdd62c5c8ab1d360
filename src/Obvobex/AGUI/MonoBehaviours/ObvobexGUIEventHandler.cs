/*
 * Base of every Obvobex.AGUI event handler. When a subclass's trigger fires it calls OnEvent, which
 * runs the actions of this handler in order while one of the handler's fsmStates is valid (or it
 * has none): each action runs only while one of its own fsmStates is valid, after its
 * waitBeforeAction. Actions are bound to the handler (InitInRuntime) before their first run. The
 * actions are ScriptableObjects, which a prefab does not keep: SerializeActions stores them as
 * compensator records (GObjectWriter2, Unity references in library) and Awake rebuilds them. The
 * handler also hosts the coroutines that the actions start on it by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Serialization;
using UnityEngine;

namespace Obvobex.AGUI.MonoBehaviours
{
	public class ObvobexGUIEventHandler : MonoBehaviour
	{
		public List<ObvobexGUIActionBase> actions = new List<ObvobexGUIActionBase>();
		public bool usingFsm = false;
		public FSMStates[] fsmStates;

		/// <summary>
		/// The actions as compensator records, written by GObjectWriter2 (Base64).
		/// </summary>
		[HideInInspector]
		public string serializedActions;
		/// <summary>
		/// The Unity references of serializedActions, by the UIN the writer gave them.
		/// </summary>
		[HideInInspector]
		public List<SerializedLibrary> library = new List<SerializedLibrary>();

		/// <summary>
		/// Time scale of the Obvobex GUI, shared by every handler.
		/// </summary>
		public static float TimeScale = 1f;

		List<ObvobexGUIActionBase> _initialized = new List<ObvobexGUIActionBase>();

		void Awake()
		{
			if (!string.IsNullOrEmpty(serializedActions))
				DeserializeActions();
		}

		void OnEnable()
		{
			AOnEnable();
		}

		void OnDisable()
		{
			AOnDisable();
		}

		internal virtual void AOnEnable()
		{
		}

		internal virtual void AOnDisable()
		{
		}

		#region Actions

		public virtual void OnEvent(params object[] data)
		{
			if (actions == null || !FSMCore.IsAnyStateValid(fsmStates))
				return;

			StartCoroutineOrRun(RunActions(new List<ObvobexGUIActionBase>(actions), data));
		}

		IEnumerator RunActions(List<ObvobexGUIActionBase> chain, object[] data)
		{
			for (int i = 0; i < chain.Count; i++)
			{
				ObvobexGUIActionBase action = chain[i];
				if (action == null)
					continue;

				if (!_initialized.Contains(action))
				{
					_initialized.Add(action);
					action.InitInRuntime(this);
				}

				if (!FSMCore.IsAnyStateValid(action.fsmStates))
					continue;

				if (action.waitBeforeAction > 0f)
					yield return new WaitForSeconds(action.waitBeforeAction);

				action.DoAction(data);
			}
		}

		/// <summary>
		/// Runs the chain at once up to its first wait; the rest goes on as a coroutine. An inactive
		/// handler cannot host a coroutine, so it runs only what needs no wait.
		/// </summary>
		void StartCoroutineOrRun(IEnumerator routine)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(routine);
				return;
			}
			while (routine.MoveNext())
				if (routine.Current != null)
					return;
		}

		public void StartCoroutineFromActionWaitForEndOfFrame(System.Action callback)
		{
			StartCoroutine(WaitForEndOfFrameAndCall(callback));
		}

		IEnumerator WaitForEndOfFrameAndCall(System.Action callback)
		{
			yield return new WaitForEndOfFrame();
			callback();
		}

		#endregion

		#region Actions kept as compensator records

		/// <summary>
		/// Stores each action through its compensator, the class named after it plus "Compensator".
		/// </summary>
		public void SerializeActions()
		{
			List<Compensator> records = new List<Compensator>();
			foreach (ObvobexGUIActionBase action in actions)
			{
				if (action == null)
					continue;
				Type type = action.GetType().Assembly.GetType(action.GetType().FullName + "Compensator");
				Compensator record = (Compensator)Activator.CreateInstance(type);
				record.Serialize(action);
				records.Add(record);
			}

			library.Clear();
			using (GObjectWriter2 writer = new GObjectWriter2(AddLibObject))
			{
				writer.WriteObject2(records);
				serializedActions = writer.ToString();
			}
		}

		public void DeserializeActions()
		{
			actions = new List<ObvobexGUIActionBase>();
			using (GObjectReader2 reader = new GObjectReader2(serializedActions, GetLibObject, false))
			{
				List<Compensator> records = reader.ReadObject2() as List<Compensator>;
				if (records == null)
					return;
				foreach (Compensator record in records)
					if (record != null)
						actions.Add(record.Deserialize());
			}
		}

		void AddLibObject(UIN id, object obj, string fieldName)
		{
			SerializedLibrary entry = new SerializedLibrary();
			entry.id = id;
			entry.fieldName = fieldName;
			entry.obj = obj as UnityEngine.Object;
			entry.curve = obj as AnimationCurve;
			library.Add(entry);
		}

		object GetLibObject(UIN id, Type type)
		{
			string key = id;
			foreach (SerializedLibrary entry in library)
				if (entry.id == key)
					return entry.curve != null ? (object)entry.curve : entry.obj;
			return null;
		}

		#endregion

		/// <summary>
		/// Replaces each NaN component with zero.
		/// </summary>
		public static Vector3 FixNaN(Vector3 v)
		{
			return new Vector3(float.IsNaN(v.x) ? 0f : v.x, float.IsNaN(v.y) ? 0f : v.y, float.IsNaN(v.z) ? 0f : v.z);
		}

		#region Coroutines that actions start on the handler by name

		/// <summary>
		/// data is { ObvobexGuiActionSetTimer, delay }: after the delay, in the GUI's time scale, the
		/// ObvobexGuiOnTimer handlers of this object fire.
		/// </summary>
		IEnumerator DoTimedAction(object data)
		{
			object[] args = (object[])data;
			float delay = (float)args[1];
			for (float t = 0f; t < delay; t += Time.deltaTime * TimeScale)
				yield return null;

			foreach (ObvobexGuiOnTimer timer in GetComponents<ObvobexGuiOnTimer>())
				timer.OnEvent(args[0]);
		}

		IEnumerator DoTimedAnimationAction(ObvobexGuiActionAnimation action)
		{
			Animation anim = GetComponent<Animation>();
			AnimationClip clip = action.animationClip;
			if (action.randomAnimationClips != null && action.randomAnimationClips.Length > 0)
				clip = action.randomAnimationClips[UnityEngine.Random.Range(0, action.randomAnimationClips.Length)];
			if (anim == null || clip == null)
				yield break;

			if (anim.GetClip(clip.name) == null)
				anim.AddClip(clip, clip.name);

			action.inAction = true;
			anim.CrossFade(clip.name, action.fadeLength);
			while (anim.IsPlaying(clip.name))
				yield return null;
			action.inAction = false;
		}

		IEnumerator DoTimedColorAction(ObvobexGuiActionSetColorRGBA action)
		{
			action.inAction = true;
			yield return StartCoroutine("DoTimedColorActionProcessor", action);
			action.inAction = false;
			if (action.playType == AnimationPlayType.PingPong)
				action.playedTo = !action.playedTo;
		}

		IEnumerator DoTimedColorActionProcessor(ObvobexGuiActionSetColorRGBA action)
		{
			ObvobexGuiActionSetColorRGBA.BackData d = action.backData;
			while (true)
			{
				d.currentTime = Mathf.Min(d.currentTime + Time.deltaTime * TimeScale, d.transformationTime);
				float t = d.transformationTime > 0f ? d.currentTime / d.transformationTime : 1f;
				action.material.color = Color.Lerp(d.from, d.to, action.transformationCurve.Evaluate(t));
				if (d.currentTime >= d.transformationTime)
					yield break;
				yield return null;
			}
		}

		IEnumerator DoTimedTransformationAction(ObvobexGuiActionSetTransformation action)
		{
			action.inAction = true;
			List<Collider> disabled = new List<Collider>();
			if (action.disableColliderInPlay)
			{
				Collider[] colliders = action.disableColliderInChilds ? GetComponentsInChildren<Collider>() : GetComponents<Collider>();
				foreach (Collider c in colliders)
					if (c.enabled)
					{
						c.enabled = false;
						disabled.Add(c);
					}
			}

			yield return StartCoroutine("DoTimedTransformationActionProcessor", action);

			foreach (Collider c in disabled)
				if (c != null)
					c.enabled = true;
			action.inAction = false;
			if (action.playType == AnimationPlayType.PingPong)
				action.playedTo = !action.playedTo;
		}

		IEnumerator DoTimedTransformationActionProcessor(ObvobexGuiActionSetTransformation action)
		{
			ObvobexGuiActionSetTransformation.BackData d = action.backData;
			Transform target = transform;
			while (true)
			{
				d.currentTime = Mathf.Min(d.currentTime + Time.deltaTime * TimeScale, d.transformationTime);
				float t = d.transformationTime > 0f ? d.currentTime / d.transformationTime : 1f;
				Vector3 value = FixNaN(Vector3.Lerp(d.from, d.to, action.transformationCurve.Evaluate(t)));
				switch (action.transformationType)
				{
					case ActionTransformationType.Position:
						target.localPosition = value;
						break;
					case ActionTransformationType.Rotation:
						target.localRotation = Quaternion.Euler(value);
						break;
					case ActionTransformationType.Scale:
						target.localScale = value;
						break;
				}
				if (d.currentTime >= d.transformationTime)
					yield break;
				yield return null;
			}
		}

		#endregion
	}
}
