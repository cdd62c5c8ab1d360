/*
 * Event handler that adds no behavior of its own to AccessEventHandler.
 */
using UnityEngine;

using ACCESS;

public class AccessOnRenderState : AccessEventHandler
{
}
