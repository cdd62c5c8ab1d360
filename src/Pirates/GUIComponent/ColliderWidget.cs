/*
 * Shows or hides by toggling only the wrapped object's collider, leaving rendering untouched.
 */
using UnityEngine;

namespace Pirates.GUIComponent
{
	public class ColliderWidget:BaseWidget
	{
		GameObject widget;
		public ColliderWidget(GameObject widget)
		{
			this.widget = widget;
		}
		public override void Show ()
		{
			widget.collider.enabled = true;
		}

		public override void Hide ()
		{
			widget.collider.enabled = false;
		}
	}
}
