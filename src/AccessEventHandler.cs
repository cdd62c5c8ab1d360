/*
 * Base of every ACCESS event handler. When a subclass's trigger fires it calls OnEvent, which runs
 * the actions of this handler in order: each action runs only while one of its fsmStates is active
 * (or it has none), after its waitBeforeAction, and an action may stop the rest of the chain with
 * BreakActionsChain. Each action gets the event's data as one argument: its DoAction(params object[])
 * finds OnEvent's array in data[0]. Actions are bound to the handler (InitInRuntime) before their first run. The
 * handler also hosts the coroutines that the actions start on it by name.
 */
using System.Collections;
using System.Collections.Generic;
using ACCESS.Action;
using ACCESS.FSM;
using UnityEngine;

public class AccessEventHandler : MonoBehaviour
{
	public List<AccessActionBase> actions = new List<AccessActionBase>();
	public bool usingFsm = false;
	public FSMStates[] fsmStates;

	AccessBase _guiBase;

	/// <summary>
	/// The AccessBase of this object, looked up on first use (a subclass may hide Awake).
	/// </summary>
	public AccessBase guiBase
	{
		get
		{
			if (_guiBase == null)
				_guiBase = GetComponent<AccessBase>();
			return _guiBase;
		}
	}

	/// <summary>
	/// Time scale of the ACCESS GUI, shared by every handler.
	/// </summary>
	public static float TimeScale = 1f;

	Transform _transform;
	Collider _collider;
	Camera _camera;
	Renderer _renderer;
	Rigidbody _rigidbody;

	List<AccessActionBase> _initialized = new List<AccessActionBase>();
	AccessActionBase _breakFrom;
	Dictionary<AccessActionSetTransformation, List<Collider>> _collidersOff = new Dictionary<AccessActionSetTransformation, List<Collider>>();

	#region Unity messages (a subclass that declares its own hides these, as Unity calls the most derived)

	void OnEnable()
	{
		AOnEnable();
	}

	void OnDisable()
	{
		AOnDisable();
	}

	void OnDestroy()
	{
		AOnDestroy();
	}

	internal virtual void AOnEnable()
	{
	}

	internal virtual void AOnDisable()
	{
	}

	internal virtual void AOnDestroy()
	{
	}

	#endregion

	#region Actions

	public virtual void OnEvent(params object[] data)
	{
		if (actions == null)
			return;

		StartCoroutineOrRun(RunActions(new List<AccessActionBase>(actions), data));
	}

	/// <summary>
	/// Stops the actions after this one in the chain that is running.
	/// </summary>
	public void BreakActionsChain(AccessActionBase from)
	{
		_breakFrom = from;
	}

	IEnumerator RunActions(List<AccessActionBase> chain, object[] data)
	{
		_breakFrom = null;
		for (int i = 0; i < chain.Count; i++)
		{
			AccessActionBase action = chain[i];
			if (action == null)
				continue;

			if (!_initialized.Contains(action))
			{
				_initialized.Add(action);
				action.InitInRuntime(this);
			}

			if (action.fsmStates != null && action.fsmStates.Length > 0 && !FSMCore.IsAnyStateActive(action.fsmStates))
				continue;

			if (action.waitBeforeAction > 0f)
				yield return new WaitForSeconds(action.waitBeforeAction);

			action.DoAction((object)data);

			if (_breakFrom != null)
			{
				_breakFrom = null;
				yield break;
			}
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

	#region Cached components: true looks the component up again, false returns the cached one

	public Transform _Transform(bool refresh = false)
	{
		if (refresh || _transform == null)
			_transform = transform;
		return _transform;
	}

	public Collider _Collider(bool refresh = false)
	{
		if (refresh || _collider == null)
			_collider = collider;
		return _collider;
	}

	public Camera _Camera(bool refresh)
	{
		if (refresh || _camera == null)
			_camera = camera;
		return _camera;
	}

	public Renderer _Renderer(bool refresh)
	{
		if (refresh || _renderer == null)
			_renderer = renderer;
		return _renderer;
	}

	public Rigidbody _Rigidbody(bool refresh)
	{
		if (refresh || _rigidbody == null)
			_rigidbody = rigidbody;
		return _rigidbody;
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

	// A ping-pong tween flips playedTo as it starts: playedTo then means it plays toward "to". Its
	// way back runs the curve from 1 to 0, from where it stands (backData.to) to "from", as the
	// actions' own zero-time branch does.
	static float Progress(float current, float duration, AnimationPlayType playType, bool playedTo)
	{
		float t = duration > 0f ? current / duration : 1f;
		return playType == AnimationPlayType.PingPong && !playedTo ? 1f - t : t;
	}

	/// <summary>
	/// data is { AccessActionSetTimer, delay }: after the delay, in the GUI's time scale, the
	/// AccessOnTimer handlers of this object fire.
	/// </summary>
	IEnumerator DoTimedAction(object data)
	{
		object[] args = (object[])data;
		float delay = (float)args[1];
		for (float t = 0f; t < delay; t += Time.deltaTime * TimeScale)
			yield return null;

		foreach (AccessOnTimer timer in GetComponents<AccessOnTimer>())
			timer.OnEvent(args[0]);
	}

	IEnumerator DoTimedAnimationAction(AccessActionAnimation action)
	{
		Animation anim = action.GetComponent<Animation>();
		AnimationClip clip = action.animationClip;
		if (action.randomAnimationClips != null && action.randomAnimationClips.Length > 0)
			clip = action.randomAnimationClips[Random.Range(0, action.randomAnimationClips.Length)];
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

	IEnumerator DoTimedColorAction(AccessActionSetColorRGBA action)
	{
		action.inAction = true;
		action.backData.currentTime = 0f;
		if (action.playType == AnimationPlayType.PingPong)
			action.playedTo = !action.playedTo;
		yield return StartCoroutine("DoTimedColorActionProcessor", action);
		action.inAction = false;
	}

	IEnumerator DoTimedColorActionProcessor(AccessActionSetColorRGBA action)
	{
		AccessActionSetColorRGBA.BackData d = action.backData;
		while (true)
		{
			d.currentTime = Mathf.Min(d.currentTime + Time.deltaTime * TimeScale, d.transformationTime);
			float t = Progress(d.currentTime, d.transformationTime, action.playType, action.playedTo);
			action.material.color = Color.Lerp(d.from, d.to, action.transformationCurve.Evaluate(t));
			if (d.currentTime >= d.transformationTime)
				yield break;
			yield return null;
		}
	}

	IEnumerator DoTimedTransformationAction(AccessActionSetTransformation action)
	{
		action.inAction = true;
		List<Collider> disabled; // a run stopped by a ping-pong restart hands its colliders on
		if (!_collidersOff.TryGetValue(action, out disabled))
			_collidersOff[action] = disabled = new List<Collider>();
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

		action.backData.currentTime = 0f;
		if (action.playType == AnimationPlayType.PingPong)
			action.playedTo = !action.playedTo;
		yield return StartCoroutine("DoTimedTransformationActionProcessor", action);

		foreach (Collider c in disabled)
			if (c != null)
				c.enabled = true;
		_collidersOff.Remove(action);
		action.inAction = false;
	}

	IEnumerator DoTimedTransformationActionProcessor(AccessActionSetTransformation action)
	{
		AccessActionSetTransformation.BackData d = action.backData;
		Transform target = _Transform(false);
		while (true)
		{
			d.currentTime = Mathf.Min(d.currentTime + Time.deltaTime * TimeScale, d.transformationTime);
			float t = Progress(d.currentTime, d.transformationTime, action.playType, action.playedTo);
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
