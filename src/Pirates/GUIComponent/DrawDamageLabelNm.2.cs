/*
 * Declares the DrawDamageLabel subclass outside the namespace, adding nothing to
 * DrawDamageLabelNm.
 */
using Obvobex.AGUI.Message;
using UnityEngine;

public class DrawDamageLabel : Pirates.GUIComponent.DrawDamageLabelNm{
	public DrawDamageLabel(){}
}
namespace Pirates.GUIComponent
{
}
