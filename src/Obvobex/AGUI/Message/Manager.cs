/*
 * Routes named messages from a sender to registered delegates, keeping a separate listener list
 * for each message name and argument-type combination. For every arity, MessageRegister,
 * MessageUnRegister and MessageCall build the same key from the name plus the full names of the
 * type arguments. They store a typed List of delegates as object in Messages and cast it back on
 * use. During a call, CurrentSender and _currentMessageName describe the dispatch in progress, and
 * unregistrations for that key are parked in ToRemove and applied after the loop. Calls with zero
 * to two arguments are repeated to ACCESS.Message.Manager unless they came from it, which
 * _fromFuture tracks.
 */
using System.Collections;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using UnityEngine;

namespace Obvobex.AGUI.Message
{
	public static class Manager
	{
		#region # Listeners Delegate

		/// <summary>
		/// Listener shapes for zero to five arguments. The arity used to register must match the
		/// call, because the argument types are part of the lookup key.
		/// </summary>
		public delegate void AllInOne();
		public delegate void AllInOne<in T>(T obj0);
		public delegate void AllInOne<in T0, in T1>(T0 obj0, T1 obj1);
		public delegate void AllInOne<in T0, in T1, in T2>(T0 obj0, T1 obj1, T2 obj2);
		public delegate void AllInOne<in T0, in T1, in T2, in T3>(T0 obj0, T1 obj1, T2 obj2, T3 obj3);
		public delegate void AllInOne<in T0, in T1, in T2, in T3, in T4>(T0 obj0, T1 obj1, T2 obj2, T3 obj3, T4 obj4);

		#endregion

		/// <summary>
		/// The sender of the message being dispatched, reset to null when a call finishes normally.
		/// </summary>
		public static object CurrentSender;

		#region # Global Clear Methods

		/// <summary>
		/// Clear handlers mapped to their target objects. Keys use delegate equality, so
		/// registering the same method on the same target twice keeps a single entry.
		/// </summary>
		private static readonly Dictionary<AllInOne, object> OnMessageListenersClear = new Dictionary<AllInOne, object>();

		public static void OnClearListenersRegister(AllInOne onClearDelegate)
		{
			OnMessageListenersClear[onClearDelegate] = onClearDelegate.Target;

			if (onClearDelegate.Target != null)
			{
				// Builds an ACCESS.Message.Manager.AllInOne for the same method, by name on the
				// target for instance methods or from the MethodInfo for static ones, so both
				// managers hold the handler.
				ACCESS.Message.Manager.OnClearListenersRegister(System.Delegate.CreateDelegate(typeof (ACCESS.Message.Manager.AllInOne), onClearDelegate.Target, onClearDelegate.Method.Name) as ACCESS.Message.Manager.AllInOne);
			}
			else
			{
				ACCESS.Message.Manager.OnClearListenersRegister(System.Delegate.CreateDelegate(typeof (ACCESS.Message.Manager.AllInOne), onClearDelegate.Method) as ACCESS.Message.Manager.AllInOne);
			}
		}
		
		/// <summary>
		/// Removes the handler locally, then hands ACCESS a delegate built the same way as at
		/// registration.
		/// </summary>
		public static void OnCLearListenersUnregister(AllInOne onClearDelegate)
		{
			if (OnMessageListenersClear.ContainsKey(onClearDelegate))
			{
				OnMessageListenersClear.Remove(onClearDelegate);
			}

			if (onClearDelegate.Target != null)
			{
				ACCESS.Message.Manager.OnCLearListenersUnregister(System.Delegate.CreateDelegate(typeof (ACCESS.Message.Manager.AllInOne), onClearDelegate.Target, onClearDelegate.Method.Name) as ACCESS.Message.Manager.AllInOne);
			}
			else
			{
				ACCESS.Message.Manager.OnCLearListenersUnregister(System.Delegate.CreateDelegate(typeof (ACCESS.Message.Manager.AllInOne), onClearDelegate.Method) as ACCESS.Message.Manager.AllInOne);
			}
		}
		
		public static void ClearListeners()
		{
			// Drops every listener list and any pending deferred removals before the clear
			// handlers run.
			Messages.Clear();
			ToRemove.Clear();
			foreach (var item in new Dictionary<AllInOne, object>(OnMessageListenersClear))
			{
				// Skips handlers with a null Target (static methods) and handlers whose target is a
				// destroyed Unity object. A copy is walked, so a handler may register or unregister.
				if (item.Key.Target != null && !(item.Key.Target is UnityEngine.Object && (UnityEngine.Object)item.Key.Target == null))
				{
					item.Key();
				}
			}
			// Handlers are forgotten after a clear, so each owner must register again; FSMCore
			// does this on its next Init.
			OnMessageListenersClear.Clear();

			ACCESS.Message.Manager.ClearListeners();
		}

		#endregion

		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With ZERO paramters


		/// <summary>
		/// Maps a message key to a List of the matching AllInOne delegate type, stored as object
		/// because the element type differs per arity and argument types.
		/// </summary>
		private static readonly Dictionary<string, object>	Messages	= new Dictionary<string, object>();
		/// <summary>
		/// Maps a listener to the list it must leave once the current dispatch ends.
		/// </summary>
		private static readonly Dictionary<object, IList>	ToRemove	= new Dictionary<object, IList>();

		/// <summary>
		/// The key of the dispatch in progress, or empty when none is running; the unregister
		/// methods compare against it.
		/// </summary>
		private static string _currentMessageName = string.Empty;
		
		/// <summary>
		/// Zero-argument messages use the bare name as their key. A listener already in the list is
		/// not added twice, and a stored value that is not a List&lt;AllInOne&gt; is replaced by a
		/// new list.
		/// </summary>
		public static void MessageRegister(this object entryPoint, string messageName, AllInOne messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName, out messageListeners))
			{
				List<AllInOne> listeners = messageListeners as List<AllInOne>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName] = new List<AllInOne> {messageListener};
				}
			}
			else
			{
				Messages[messageName] = new List<AllInOne> {messageListener};
			}
		}

		/// <summary>
		/// A listener that is not in the list, or a key that is not stored, is ignored.
		/// </summary>
		public static void MessageUnRegister(this object entryPoint, string messageName, AllInOne messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName, out messageListeners))
			{
				List<AllInOne> listeners = messageListeners as List<AllInOne>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					// Removal from the list currently being walked is deferred, so ForEach never
					// sees that list change during the loop.
					if (_currentMessageName == messageName)
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}

		public static void MessageCall(this object entryPoint, string messageName)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName;

			// A key whose value is not a List<AllInOne> logs a warning and dumps every stored
			// message entry to the console.
			if (Messages.ContainsKey(messageName))
			{
				var listeners = Messages[messageName] as List<AllInOne>;
				if (listeners == null)
				{
					Debug.LogWarning(string.Format("No receivers for message : {0}", messageName), entryPoint as UnityEngine.Object);
					foreach (var item in Messages)
					{
						Debug.LogWarning(string.Format("Message : {0}", item));
					}
				}
				else
				{
					System.Array.ForEach(listeners.ToArray(), action =>
									  {
											  // Listeners with a null Target (static methods) are
											  // skipped; among the MessageCall overloads, only the
											  // zero-argument one applies this check.
											  if (action.Target != null)
											  {
												  action();
											  }
									  });
				}
			}

			// Applies the removals deferred while the listeners ran.
			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;

			#region # Redirect To Access

			// Calls that arrive from ACCESS through MessageCallFromFuture have _fromFuture set, so
			// they are not sent back to it.
			if (!_fromFuture)
			{
				ACCESS.Message.Manager.MessageCallFromPast(entryPoint, messageName);
			}
			#endregion
		}

		#endregion

		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With ONE parameters

		/// <summary>
		/// The key is the name followed by the full type name: "Open" with a bool listener becomes
		/// "OpenSystem.Boolean". A bool listener and an int listener on "Open" therefore never
		/// receive each other's calls.
		/// </summary>
		public static void MessageRegister<T>(this object entryPoint, string messageName, AllInOne<T> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof(T), out messageListeners))
			{
				List<AllInOne<T>> listeners = messageListeners as List<AllInOne<T>>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName + typeof (T)] = new List<AllInOne<T>> {messageListener};
				}
			}
			else
			{
				Messages[messageName + typeof (T)] = new List<AllInOne<T>> {messageListener};
			}
		}

		/// <summary>
		/// The deferral check compares the full typed key, so a running call with another argument
		/// type on the same name removes immediately.
		/// </summary>
		public static void MessageUnRegister<T>(this object entryPoint, string messageName, AllInOne<T> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof (T), out messageListeners))
			{
				List<AllInOne<T>> listeners = messageListeners as List<AllInOne<T>>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					if (_currentMessageName.Equals(messageName + typeof (T)))
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}

		/// <summary>
		/// Only listeners registered with exactly this T are reached, and they run in registration
		/// order.
		/// </summary>
		public static void MessageCall<T>(this object entryPoint, string messageName, T arg0)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName + typeof (T);
			object messageListeners;
			if (Messages.TryGetValue(_currentMessageName, out messageListeners))
			{
				List<AllInOne<T>> listeners = messageListeners as List<AllInOne<T>>;
				if (listeners == null)
				{
					return;
				}
				System.Array.ForEach(listeners.ToArray(), (action) => action(arg0));
			}

			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;

			#region # Redirect To Access

			// Forwards the original name and argument; the receiving side builds its own key.
			if (!_fromFuture)
			{
				ACCESS.Message.Manager.MessageCallFromPast(entryPoint, messageName, arg0);
			}
			#endregion
		}

		#endregion
		
		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With TWO parameters
		
		/// <summary>
		/// Both type names are appended in order, so AllInOne&lt;int, string&gt; and
		/// AllInOne&lt;string, int&gt; are separate channels.
		/// </summary>
		public static void MessageRegister<T0, T1>(this object entryPoint, string messageName, AllInOne<T0, T1> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1), out messageListeners))
			{
				List<AllInOne<T0, T1>> listeners = messageListeners as List<AllInOne<T0, T1>>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName + typeof (T0) + typeof (T1)] = new List<AllInOne<T0, T1>> {messageListener};
				}
			}
			else
			{
				Messages[messageName + typeof (T0) + typeof (T1)] = new List<AllInOne<T0, T1>> {messageListener};
			}
		}
		
		public static void MessageUnRegister<T0, T1>(this object entryPoint, string messageName, AllInOne<T0, T1> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof (T0) + typeof (T1), out messageListeners))
			{
				List<AllInOne<T0, T1>> listeners = messageListeners as List<AllInOne<T0, T1>>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					if (_currentMessageName.Equals(messageName + typeof (T0) + typeof (T1)))
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}
		
		/// <summary>
		/// Uses the same key rule as registration: the name plus T0 and T1 in that order.
		/// </summary>
		public static void MessageCall<T0, T1>(this object entryPoint, string messageName, T0 arg0, T1 arg1)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName + typeof (T0) + typeof (T1);

			object messageListeners;
			if (Messages.TryGetValue(_currentMessageName, out messageListeners))
			{
				List<AllInOne<T0, T1>> listeners = messageListeners as List<AllInOne<T0, T1>>;
				if (listeners == null)
				{
					return;
				}
				System.Array.ForEach(listeners.ToArray(), action => action(arg0, arg1));
			}

			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;

			#region # Redirect To Access

			if (!_fromFuture)
			{
				ACCESS.Message.Manager.MessageCallFromPast(entryPoint, messageName, arg0, arg1);
			}
			#endregion
		}

		#endregion
		
		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With THREE parameters
		
		public static void MessageRegister<T0, T1, T2>(this object entryPoint, string messageName, AllInOne<T0, T1, T2> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1)+ typeof(T2), out messageListeners))
			{
				List<AllInOne<T0, T1, T2>> listeners = messageListeners as List<AllInOne<T0, T1, T2>>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2)] = new List<AllInOne<T0, T1, T2>> {messageListener};
				}
			}
			else
			{
				Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2)] = new List<AllInOne<T0, T1, T2>> {messageListener};
			}
		}
		
		public static void MessageUnRegister<T0, T1, T2>(this object entryPoint, string messageName, AllInOne<T0, T1, T2> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof (T0) + typeof (T1) + typeof (T2), out messageListeners))
			{
				List<AllInOne<T0, T1, T2>> listeners = messageListeners as List<AllInOne<T0, T1, T2>>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					if (_currentMessageName.Equals(messageName + typeof (T0) + typeof (T1) + typeof (T2)))
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}
		
		/// <summary>
		/// Unlike the zero- to two-argument calls, this one has no forwarding step to
		/// ACCESS.Message.Manager.
		/// </summary>
		public static void MessageCall<T0, T1, T2>(this object entryPoint, string messageName, T0 arg0, T1 arg1, T2 arg2)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName + typeof (T0) + typeof (T1) + typeof (T2);

			object messageListeners;
			if (Messages.TryGetValue(_currentMessageName, out messageListeners))
			{
				List<AllInOne<T0, T1, T2>> listeners = messageListeners as List<AllInOne<T0, T1, T2>>;
				if (listeners == null)
				{
					return;
				}
				System.Array.ForEach(listeners.ToArray(), action => action(arg0, arg1, arg2));
			}

			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;
		}

		#endregion
		
		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With FOUR parameters
		
		public static void MessageRegister<T0, T1, T2, T3>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3> messageListener)
		{
			// Among the register methods, only this arity sets CurrentSender during registration,
			// and it clears it again at the end.
			CurrentSender = entryPoint;
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3), out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3>>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3)] = new List<AllInOne<T0, T1, T2, T3>> {messageListener};
				}
			}
			else
			{
				Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3)] = new List<AllInOne<T0, T1, T2, T3>> {messageListener};
			}

			CurrentSender = null;
		}

		public static void MessageUnRegister<T0, T1, T2, T3>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3), out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3>>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					if (_currentMessageName.Equals(messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3)))
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}

		/// <summary>
		/// Dispatch, deferred removal and reset follow the same steps as the lower arities, with
		/// four type names in the key.
		/// </summary>
		public static void MessageCall<T0, T1, T2, T3>(this object entryPoint, string messageName, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3);

			object messageListeners;
			if (Messages.TryGetValue(_currentMessageName, out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3>>;
				if (listeners == null)
				{
					return;
				}
				System.Array.ForEach(listeners.ToArray(), action => action(arg0, arg1, arg2, arg3));
			}

			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;
		}

		#endregion
		
		#region # MessageRegister & MessageUnRegister & MessageCall Methods : With FIVE parameters
		
		public static void MessageRegister<T0, T1, T2, T3, T4>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3, T4> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4), out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3, T4>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3, T4>>;
				if (listeners != null)
				{
					if (!listeners.Contains(messageListener))
					{
						listeners.Add(messageListener);
					}
				}
				else
				{
					Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3) + typeof (T4)] = new List<AllInOne<T0, T1, T2, T3, T4>> {messageListener};
				}
			}
			else
			{
				Messages[messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3) + typeof (T4)] = new List<AllInOne<T0, T1, T2, T3, T4>> {messageListener};
			}
		}
		
		public static void MessageUnRegister<T0, T1, T2, T3, T4>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3, T4> messageListener)
		{
			object messageListeners;
			if (Messages.TryGetValue(messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3) + typeof (T4), out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3, T4>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3, T4>>;
				if (listeners != null && listeners.Contains(messageListener))
				{
					if (_currentMessageName.Equals(messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3) + typeof (T4)))
					{
						ToRemove[messageListener] = listeners;
					}
					else
					{
						listeners.Remove(messageListener);
					}
				}
			}
		}
		
		/// <summary>
		/// The key appends all five type names, so every listener here must be an AllInOne with
		/// exactly these five types.
		/// </summary>
		public static void MessageCall<T0, T1, T2, T3, T4>(this object entryPoint, string messageName, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
		{
			CurrentSender			= entryPoint;
			_currentMessageName	= messageName + typeof (T0) + typeof (T1) + typeof (T2) + typeof (T3) + typeof (T4);
			object messageListeners;
			if (Messages.TryGetValue(_currentMessageName, out messageListeners))
			{
				List<AllInOne<T0, T1, T2, T3, T4>> listeners = messageListeners as List<AllInOne<T0, T1, T2, T3, T4>>;
				if (listeners == null)
				{
					return;
				}
				System.Array.ForEach(listeners.ToArray(), action => action(arg0, arg1, arg2, arg3, arg4));
			}

			if (ToRemove.Count > 0)
			{
				foreach (var item in ToRemove)
				{
					item.Value.Remove(item.Key);
				}
				ToRemove.Clear();
			}
			
			CurrentSender			= null;
			_currentMessageName	= string.Empty;
		}

		#endregion
	
		#region # MessageRegister & MessageUnRegister & MessageCall methods : FromFuture

		/// <summary>
		/// True only while a call received from ACCESS is being dispatched here.
		/// </summary>
		private static bool _fromFuture;
		
		internal static void MessageCallFromFuture(object entryPoint, string messageName)
		{
			_fromFuture = true;
			MessageCall(entryPoint, messageName);
			_fromFuture = false;
		}

		/// <summary>
		/// The argument is typed object, so this runs MessageCall&lt;object&gt;. It reaches only
		/// AllInOne&lt;object&gt; listeners, whose key looks like "OpenSystem.Object".
		/// </summary>
		internal static void MessageCallFromFuture(object entryPoint, string messageName, object arg0)
		{
			_fromFuture = true;
			MessageCall(entryPoint, messageName, arg0);
			_fromFuture = false;
		}

		/// <summary>
		/// Both arguments are typed object, so the key ends in "System.ObjectSystem.Object" and
		/// only AllInOne&lt;object, object&gt; listeners receive the call.
		/// </summary>
		internal static void MessageCallFromFuture(object entryPoint, string messageName, object arg0, object arg1)
		{
			_fromFuture = true;
			MessageCall(entryPoint, messageName, arg0, arg1);
			_fromFuture = false;
		}
	
		#endregion
	}
}
