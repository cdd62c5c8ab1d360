/*
 * Hiding sets the material's _desaturate value to 0.85 and disables the collider. Showing sets
 * _desaturate to 0 and re-enables the collider.
 */
using UnityEngine;

namespace Pirates.GUIComponent
{
	public class ShaderWidget : BaseWidget
	{
		GameObject widget;

		public ShaderWidget(GameObject widget){
			this.widget = widget;
		}
		
		public override void Show()
		{
			widget.renderer.material.SetFloat("_desaturate", 0.0f);
			widget.collider.enabled = true;
		}
		
		public override void Hide()
		{
			widget.renderer.material.SetFloat("_desaturate", 0.85f);
			widget.collider.enabled = false;
		}
		
		
	}
}
