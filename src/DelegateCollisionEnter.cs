/*
 * Forwards Unity's OnCollisionEnter message to a callback set through InitCollisionEnter; until
 * one is set, collisions are ignored.
 */
using System;

using UnityEngine;


public class DelegateCollisionEnter : MonoBehaviour
{
    Action<Collision> aCollisionEnter;

    public void InitCollisionEnter(Action<Collision> aCollisionEnter)
    {
        this.aCollisionEnter = aCollisionEnter;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (aCollisionEnter == null)
        {
            return;
        }
        aCollisionEnter(collision);
    }
}
