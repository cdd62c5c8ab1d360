/*
 * Fires OnEvent when Unity reports a mouse press and release on this collider.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Mouse")]
public class AccessOnMouseUpAsButton : AccessEventHandler {
	private void OnMouseUpAsButton()
	{
		OnEvent();
	}
}
