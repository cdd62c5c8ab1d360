/*
 * Timer handler that adds no behavior to ObvobexGUIEventHandler: the handler's DoTimedAction fires
 * it when a SetTimer action of its object runs out.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.MonoBehaviours;

[Group("Time")]
public class ObvobexGuiOnTimer : ObvobexGUIEventHandler
{
}
