/*
 * Which part of a transform an action changes: position, rotation or scale.
 */
using UnityEngine;


namespace ACCESS.Action
{
    public enum ActionTransformationType {Position, Rotation, Scale}
}
