/*
 * Finds a named child of the parent once at construction, then shows or hides it by toggling its
 * renderer.
 */
using UnityEngine;

namespace Pirates.GUIComponent
{
	public class MechWidget:BaseWidget
	{
		protected GameObject widget;
		public MechWidget(GameObject parent, string nameWidget)
		{
			widget = parent.transform.FindChild(nameWidget).gameObject;
		}

		public override void Show ()
		{
			widget.renderer.enabled = true;
		}

		public override void Hide ()
		{
			widget.renderer.enabled = false;
		}
	}
}
