/*
 * Switch commands for actions: on, off, ping-pong or none.
 */
using UnityEngine;

namespace ACCESS.Action
{
    public enum ActionOnOff
    {
		On, Off, PingPong, None
	}
}
