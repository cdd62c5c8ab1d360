/*
 * Fires OnEvent whenever any collider enters this object's trigger, whichever collider it is.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Trigger")]
public class AccessOnTriggerEnter : AccessEventHandler
{
	private void OnTriggerEnter(Collider other)
	{
		OnEvent();
	}
}
