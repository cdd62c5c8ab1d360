/*
 * Shared Show/Hide contract that the widget classes below implement.
 */
using UnityEngine;

namespace Pirates.GUIComponent
{
	public abstract class BaseWidget
	{
		public abstract void Show();
		public abstract void Hide();
	}
}
