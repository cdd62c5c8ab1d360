using System.Collections.Generic;
using VK.Core;

namespace VK.JSApi
{
	/// <summary>
	/// C# handlers for the page's VK events. The first handler of an event subscribes to it on the
	/// page (answers go to JSReceiver), the last one removed unsubscribes.
	/// </summary>
	public static class JSEvents
	{
		static readonly Dictionary<string, ResponseCallback> handlers = new Dictionary<string, ResponseCallback>();

		public static void OnOrderSuccessAdded(ResponseCallback callback, bool remove = false) { Change("onOrderSuccess", callback, remove); }

		public static void OnOrderFailAdded(ResponseCallback callback, bool remove = false) { Change("onOrderFail", callback, remove); }

		public static void OnOrderCancelAdded(ResponseCallback callback, bool remove = false) { Change("onOrderCancel", callback, remove); }

		public static void OnWindowFocus(ResponseCallback callback, bool remove = false) { Change("onWindowFocus", callback, remove); }

		static void Change(string eventName, ResponseCallback callback, bool remove)
		{
			ResponseCallback before;
			handlers.TryGetValue(eventName, out before);
			ResponseCallback after = remove ? before - callback : before + callback;
			handlers[eventName] = after;

			if (before == null && after != null)
			{
				JSReceiver.Get();
				JSCore.AddCallback(eventName, eventName);
			}
			else if (before != null && after == null)
			{
				JSCore.RemoveCallback(eventName, eventName);
			}
		}

		internal static void Raise(string eventName, string data)
		{
			ResponseCallback callback;
			if (handlers.TryGetValue(eventName, out callback) && callback != null)
				callback(data);
		}
	}
}
