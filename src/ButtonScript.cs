/*
 * Marks the layout as a button, runs the shared style parse, then takes the first text and image
 * among its children before parsing them.
 */
using UnityEngine;
using Obvobex.AGUI.Attributes;

[Group("Layout/Button")]
public class ButtonScript : ButtonBaseScript
{
	[HideInInspector]
	public bool isEditorUnfoldButton;
	[HideInInspector]
	public bool isEditorUnfoldTextures;

	public override void Parse(LayoutScript _parent, bool doParent = true)
	{
		type = LayoutType.Button;
		base.Parse(_parent);
		textScript = GetComponentInChildren<TextScript>();
		image = GetComponentInChildren<ImageScript>();
		ParseChildren();
	}
}
