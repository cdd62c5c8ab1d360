/*
 * Enums for animation commands (run, stop, pause, continue) and play modes (once or ping-pong).
 */
using UnityEngine;

namespace ACCESS.Action
{
	public enum ActionAnimationType 
	{
		Run, Stop, Pause, Continue
	}

	public enum AnimationPlayType
	{
		Once, PingPong
	}
}
