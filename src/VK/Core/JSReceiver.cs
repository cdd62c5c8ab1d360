using System.Collections.Generic;
using UnityEngine;

namespace VK.Core
{
	/// <summary>
	/// Sits on the JSCore.GameObjName object, where the page sends its answers by name, and hands
	/// them to the C# callbacks waiting for them: API answers in the order the calls were made,
	/// and the JS events that JSApi.JSEvents subscribes to.
	/// </summary>
	public class JSReceiver : MonoBehaviour
	{
		readonly Queue<ResponseCallback> apiAnswers = new Queue<ResponseCallback>();

		internal static JSReceiver Get()
		{
			GameObject go = GameObject.Find(JSCore.GameObjName);
			if (go == null)
			{
				go = new GameObject(JSCore.GameObjName);
				DontDestroyOnLoad(go);
			}
			JSReceiver receiver = go.GetComponent<JSReceiver>();
			return receiver != null ? receiver : go.AddComponent<JSReceiver>();
		}

		/// Calls a VK API method ("key=value;key=value" params); its answer goes to the callback.
		internal static void Api(string methodName, string Params, ResponseCallback callback)
		{
			Get().apiAnswers.Enqueue(callback);
			JSCore.Api(methodName, Params, "OnApiAnswer");
		}

		void OnApiAnswer(string answer)
		{
			if (apiAnswers.Count == 0)
				return;
			ResponseCallback callback = apiAnswers.Dequeue();
			if (callback != null)
				callback(answer);
		}

		void onOrderSuccess(string data) { JSApi.JSEvents.Raise("onOrderSuccess", data); }
		void onOrderFail(string data) { JSApi.JSEvents.Raise("onOrderFail", data); }
		void onOrderCancel(string data) { JSApi.JSEvents.Raise("onOrderCancel", data); }
		void onWindowFocus(string data) { JSApi.JSEvents.Raise("onWindowFocus", data); }
	}
}
