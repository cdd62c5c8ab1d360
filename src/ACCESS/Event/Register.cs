using UnityEngine;

namespace ACCESS.Event
{
	/// <summary>
	/// Helper for dynamic registration
	/// </summary>
	public static class Register
	{
		/// <summary>
		/// Register an function when OnOver event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method used when event is send
		/// </param>
		public static void OnOver(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageRegister(listener , "AGUI_OnOver" , method);
		}

		/// <summary>
		/// Register an function when OnPress event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method used when event is send
		/// </param>
		public static void OnPress(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageRegister(listener , "AGUI_OnPress" , method);
		}
		
		/// <summary>
		/// Register an function when OnClick event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method used when event is send
		/// </param>
		public static void OnClick(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageRegister(listener , "AGUI_OnClick" , method);
		}
		
		/// <summary>
		/// Register an function when OnRelease event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method used when event is send
		/// </param>
		public static void OnRelease(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageRegister(listener , "AGUI_OnRelease" , method);
		}
		
		/// <summary>
		/// Register an function when OnDrag event is called.
		/// </summary>
		/// <param name='listener'>
		/// Listener object, is use for the Unregister
		/// </param>
		/// <param name='method'>
		/// Method used when event is send
		/// </param>
		public static void OnDrag(object listener , Message.Manager.AllInOne method)
		{
			Message.Manager.MessageRegister(listener , "AGUI_OnDrag" , method);
		}
	}
}
