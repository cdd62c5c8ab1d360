/*
 * Marks itself as a Panel, computes its rect, then lays out its active child layouts.
 */
using ACCESS.Attributes;
using ACCESS.FSM;
using UnityEngine;

[Group("Layout/Panel")]
public class AccessPanelScript : AccessLayoutScript {

	public override void Parse (AccessLayoutScript _parent, bool doParent = true) {
		type = AccessLayoutType.Panel;
		base.Parse(_parent, doParent);
	
		ParseChildren();
	}
}
