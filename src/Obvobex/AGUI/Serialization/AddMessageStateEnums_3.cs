/*
 * Declares serialization callbacks, an interface that exposes a UIN value, and enums for GUI
 * animation, events and actions; no behavior lives here.
 */
#pragma warning disable 1591

namespace Obvobex.AGUI.Serialization
{
	public delegate void GUnityAddLibObjectEvent(UIN id, object obj, string fieldName);
	public delegate object GUnityGetLibObjectEvent(UIN id, System.Type type);

	public interface IUIN
	{
		UIN Value { get; }
	}

	/// <summary>
	/// Holds four uint fields; being internal, it is visible only inside its own assembly.
	/// </summary>
	internal struct ABCDStruct
	{
		public uint A;
		public uint B;
		public uint C;
		public uint D;
	}
}
namespace Obvobex.AGUI
{
	public enum AnimationPlayType
	{
		Once,
		PingPong
	}
	public enum AnimationStateType
	{
		Start,
		Stop,
		Both
	}
	public enum ObvobexGUIEventType
	{
		OnClick,
		OnPress,
		OnRelease,
		OnTimer,
		OnAnimationState,
		OnReceiveMessage,
		OnEnabled,
		OnDisabled
	}
	public enum AxisType
	{
		X,
		Y,
		Z,
		XY,
		Both
	}
}
namespace Obvobex.AGUI.Action
{
	public enum ActionAnimationType
	{
		Run,
		Stop,
		Pause,
		Continue
	}
	/// <summary>
	/// None is last with value 3, so default(ActionOnOff) is On, not None.
	/// </summary>
	public enum ActionOnOff
	{
		On,
		Off,
		PingPong,
		None
	}
	public enum ActionSoundType
	{
		Play,
		Stop,
		PingPong
	}
	public enum ActionTransformationType
	{
		Position,
		Rotation,
		Scale
	}
}
