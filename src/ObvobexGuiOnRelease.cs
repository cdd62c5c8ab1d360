/*
 * Release handler that adds no behavior to ObvobexGUIEventHandler; requires a BoxCollider.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

[Group("Mouse/Mobile")]
[RequireComponent(typeof(BoxCollider))]
public class ObvobexGuiOnRelease : ObvobexGUIEventHandler
{
}
