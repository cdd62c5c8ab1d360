/*
 * Sound commands for actions: play, stop or ping-pong.
 */
using UnityEngine;

namespace ACCESS.Action
{
    public enum ActionSoundType 
    {
        Play, Stop, PingPong
    }
}
