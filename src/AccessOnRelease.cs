/*
 * Release handler that adds no behavior to AccessEventHandler; requires a BoxCollider.
 */
using UnityEngine;
using ACCESS.Attributes;

[Group("Mouse/Mobile")]
[RequireComponent(typeof(BoxCollider))]
public class AccessOnRelease : AccessEventHandler
{
}
