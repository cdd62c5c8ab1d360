using UnityEngine;

namespace ACCESS.Event
{
	public static class UnRegister
	{
		/// <summary>
		/// Unregister an function when OnOver event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method you want to unregister
		/// </param>
		public static void OnOver(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageUnRegister(listener , "AGUI_OnOver" , method);
		}
		
		/// <summary>
		/// Unregister an function when OnPress event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method you want to unregister
		/// </param>
		public static void OnPress(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageUnRegister(listener , "AGUI_OnPress" , method);
		}
		
		/// <summary>
		/// Unregister an function when OnClick event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method you want to unregister
		/// </param>
		public static void OnClick(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageUnRegister(listener , "AGUI_OnClick" , method);
		}
		
		/// <summary>
		/// Unregister an function when OnRelease event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method you want to unregister
		/// </param>
		public static void OnRelease(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageUnRegister(listener , "AGUI_OnRelease" , method);
		}
		
		/// <summary>
		/// Unregister an function when OnDrag event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method you want to unregister
		/// </param>
		public static void OnDrag(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageUnRegister(listener , "AGUI_OnDrag" , method);
		}
	}
}
