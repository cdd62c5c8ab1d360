using UnityEngine;

namespace ACCESS.Event
{
	/// <summary>
	/// Class who allows the calling of events
	/// </summary>
	public static class Call
	{
		static object _caller = new object();

		/// <SUMMARY>
		/// Lets others know if a GUI element is being hovered over.
		/// </SUMMARY>
		public static void OnOver()
		{
			Message.Manager.MessageCall(_caller , "AGUI_OnOver");
		}
		
		/// <SUMMARY>
		/// Lets others know if a GUI element is being pressed.
		/// <param name="button">0 = mouse left , 1 = mouse right , 2 = mouse center</param>
		/// </SUMMARY>
		public static void OnPress(int button=0)
		{
			if(button==0)
			{
				Message.Manager.MessageCall(_caller , "AGUI_OnPress");
			}
			else
			{
				Message.Manager.MessageCall(_caller , "AGUI_OnPress" , button);
			}
		}
		
		/// <SUMMARY>
		/// Lets others know if a GUI element has been clicked on.
		/// </SUMMARY>
		public static void OnClick()
		{
			Message.Manager.MessageCall(_caller , "AGUI_OnClick");
		}

		
		/// <SUMMARY>
		/// Lets others know if a GUI element is being released.
		/// </SUMMARY>
		public static void OnRelease()
		{
			Message.Manager.MessageCall(_caller , "AGUI_OnRelease");
		}
		
		/// <SUMMARY>
		/// Lets others know if a GUI element is being dragged.
		/// </SUMMARY>
		public static void OnDrag()
		{
			Message.Manager.MessageCall(_caller , "AGUI_OnDrag");
		}
	}
}
