/*
 * Event handler that adds no behavior of its own to AccessEventHandler.
 */
using UnityEngine;

public class AccessOnTimer : AccessEventHandler
{
}
