/*
 * Provides a static, name-keyed message bus in which extension methods on any object register
 * parameterless or typed listeners under a message name, and MessageCall invokes every listener
 * stored under that name with the given arguments. All listeners live in one shared Messages
 * dictionary. Its key is the name followed by the full names of the argument types, so each arity
 * and type combination is a separate channel. If a listener is unregistered while its own channel
 * is dispatching, the removal is held in ToRemove and applied once the call has run its listeners.
 * Calls with zero, one or two arguments are also forwarded to
 * Obvobex.AGUI.Message.Manager.MessageCallFromFuture unless they came in through
 * MessageCallFromPast. ClearListeners empties everything and notifies the callbacks registered
 * with OnClearListenersRegister.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

#endregion

namespace ACCESS.Message
{
    public static class Manager
    {
        /// <summary>
        /// Listener signatures for zero to five arguments. The in modifiers make them
        /// contravariant, so an AllInOne&lt;object&gt; can be passed where an
        /// AllInOne&lt;string&gt; is expected, but it is still stored under the key built from the
        /// type arguments of the registering call.
        /// </summary>
        public delegate void AllInOne();

        public delegate void AllInOne<in T>(T obj0);

        public delegate void AllInOne<in T0, in T1>(T0 obj0, T1 obj1);

        public delegate void AllInOne<in T0, in T1, in T2>(T0 obj0, T1 obj1, T2 obj2);

        public delegate void AllInOne<in T0, in T1, in T2, in T3>(T0 obj0, T1 obj1, T2 obj2, T3 obj3);

        public delegate void AllInOne<in T0, in T1, in T2, in T3, in T4>(T0 obj0, T1 obj1, T2 obj2, T3 obj3, T4 obj4);

        /// <summary>
        /// Set to the entryPoint of the MessageCall being dispatched so listeners can read who sent
        /// the message, and set to null at the end of the call, so it is only meaningful while
        /// listeners are running.
        /// </summary>
        public static object CurrentSender;
        /// <summary>
        /// True only while a MessageCallFromPast overload is running; MessageCall checks it to
        /// decide whether to forward the message to
        /// Obvobex.AGUI.Message.Manager.MessageCallFromFuture.
        /// </summary>
        private static bool _callFromPast;

        /// <summary>
        /// Clear callbacks keyed by the delegate itself, with the delegate's target as the value.
        /// Because delegates with the same method and target compare equal, registering the same
        /// callback twice gives a single entry.
        /// </summary>
        private static readonly Dictionary<AllInOne, object> OnMessageListenersClear = new Dictionary<AllInOne, object>();
        /// <summary>
        /// Maps a channel key to a boxed List of the matching AllInOne type; the value is typed
        /// object because each arity needs a different list type. Example: registering an
        /// AllInOne&lt;int&gt; under "Hit" stores a List&lt;AllInOne&lt;int&gt;&gt; under
        /// "HitSystem.Int32".
        /// </summary>
        private static readonly Dictionary<string, object> Messages = new Dictionary<string, object>();
        /// <summary>
        /// Listeners unregistered while their own channel was dispatching, each mapped to the list
        /// it must be removed from; every MessageCall overload drains this after running its
        /// listeners.
        /// </summary>
        private static readonly Dictionary<object, IList> ToRemove = new Dictionary<object, IList>();

        /// <summary>
        /// Channel key of the call being dispatched, or empty between calls; unregistration
        /// compares against it to choose between immediate and deferred removal.
        /// </summary>
        private static string _currentMessageName = string.Empty;

        /// <summary>
        /// Stores a callback that the next ClearListeners invokes once.
        /// </summary>
        public static void OnClearListenersRegister(AllInOne onClearDelegate)
        {
            // Indexer assignment rather than Add, so registering the same delegate again
            // overwrites the entry instead of throwing.
            OnMessageListenersClear[onClearDelegate] = onClearDelegate.Target;
        }

        public static void OnCLearListenersUnregister(AllInOne onClearDelegate)
        {
            if (OnMessageListenersClear.ContainsKey(onClearDelegate))
            {
                OnMessageListenersClear.Remove(onClearDelegate);
            }
        }

        /// <summary>
        /// Drops every registered listener and pending removal, then invokes the clear callbacks
        /// once and forgets them, so a callback that should also hear about the next clear must
        /// register again.
        /// </summary>
        public static void ClearListeners()
        {
            Messages.Clear();
            ToRemove.Clear();
            // Iterates a copy so a callback can register or unregister clear callbacks without
            // invalidating the enumeration.
            foreach (var keyValuePair in new Dictionary<AllInOne, object>(OnMessageListenersClear))
            {
                // Skips delegates with no target, which includes those made from static methods.
                // It also skips those whose target is a destroyed UnityEngine.Object, because
                // Unity's overloaded == reports a destroyed object as equal to null.
                if (keyValuePair.Key.Target != null && !(keyValuePair.Key.Target is Object && (Object)keyValuePair.Key.Target == null))
                {
                    keyValuePair.Key();
                }
            }
            // Runs after the loop, so any clear callback added by another callback during the loop
            // is discarded as well.
            OnMessageListenersClear.Clear();
        }

        #region General messaging

        /// <summary>
        /// Adds the listener to the parameterless channel for messageName, creating the list on
        /// first use.
        /// </summary>
        public static void MessageRegister(this object entryPoint, string messageName, AllInOne messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName, out delegates))
            {
                var list = delegates as List<AllInOne>;
                if (list != null)
                {
                    // List.Contains compares delegates by method and target, so the same listener
                    // registered twice is invoked only once per call.
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    // The key exists but holds something other than a List<AllInOne>, so it is
                    // replaced by a new list holding only this listener.
                    Messages[messageName] = new List<AllInOne> { messageListener };
                }
            }
            else
            {
                Messages[messageName] = new List<AllInOne> { messageListener };
            }
        }

        /// <summary>
        /// Converts the enum to its declared name with ConvertToString and calls the string
        /// overload, so enum and string registrations for the same name share one channel.
        /// </summary>
        public static void MessageRegister(this object entryPoint, MessageName messageName, AllInOne messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Does nothing when the channel or the listener is not registered.
        /// </summary>
        public static void MessageUnRegister(this object entryPoint, string messageName, AllInOne messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName, out delegates))
            {
                var list = delegates as List<AllInOne>;
                if (list != null && list.Contains(messageListener))
                {
                    // While this same message is being dispatched, the removal is postponed, so a
                    // listener can unregister itself or another listener from inside its callback.
                    // Since the running dispatch works on an array copy, listeners already in that
                    // copy still run this time.
                    if (_currentMessageName == messageName)
                    {
                        // Keyed by the listener, so queuing the same listener twice keeps one
                        // entry.
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister(this object entryPoint, MessageName messageName, AllInOne messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Dispatch order: record the sender and key, run a snapshot of the listeners in
        /// registration order, apply deferred removals, forward unless called from past, then reset
        /// the sender and key.
        /// </summary>
        public static void MessageCall(this object entryPoint, string messageName)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName;
            if (Messages.ContainsKey(messageName))
            {
                var event_ = Messages[messageName] as List<AllInOne>;
                if (event_ == null)
                {
                    // Reached only when the key holds a value that is not a List<AllInOne>; a name
                    // with no entry at all skips this branch without logging.
                    UnityEngine.Debug.LogWarning(string.Format("No receivers for message : {0}", messageName));
                }
                else
                {
                    // ToArray takes a snapshot, so listeners may register or unregister on this
                    // channel while it is being iterated; a listener added during the call first
                    // runs on the next call.
                    Array.ForEach(event_.ToArray(), action =>
                    {
                        action();
                    });
                }
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    // Deferred removals take effect only after the snapshot loop has finished.
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }

            // MessageCallFromPast sets the flag, which suppresses this forwarding step.
            if (!_callFromPast)
            {
                Obvobex.AGUI.Message.Manager.MessageCallFromFuture(entryPoint, messageName);
            }

            // Clearing the key means unregistration outside a dispatch removes immediately again.
            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall(this object entryPoint, MessageName messageName)
        {
            MessageCall(entryPoint, messageName.ConvertToString());
        }

        #endregion

        #region messaging with parameters

        /// <summary>
        /// Typed channels append the argument type names to the message name, so "Hit" with
        /// AllInOne&lt;int&gt; and "Hit" with AllInOne&lt;float&gt; never receive each other's
        /// calls.
        /// </summary>
        public static void MessageRegister<T>(this object entryPoint, string messageName, AllInOne<T> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T), out delegates))
            {
                var list = delegates as List<AllInOne<T>>;
                if (list != null)
                {
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    Messages[messageName + typeof(T)] = new List<AllInOne<T>> { messageListener };
                }
            }
            else
            {
                Messages[messageName + typeof(T)] = new List<AllInOne<T>> { messageListener };
            }
        }

        public static void MessageRegister<T>(this object entryPoint, MessageName messageName, AllInOne<T> messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        public static void MessageUnRegister<T>(this object entryPoint, string messageName, AllInOne<T> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T), out delegates))
            {
                var list = delegates as List<AllInOne<T>>;
                if (list != null && list.Contains(messageListener))
                {
                    // Compared with the full typed key, because the typed MessageCall stores the
                    // name plus type names in _currentMessageName.
                    if (_currentMessageName.Equals(messageName + typeof(T)))
                    {
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister<T>(this object entryPoint, MessageName messageName, AllInOne<T> messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Same flow as the parameterless call, with arg0 passed to each listener. The key comes
        /// from the compile-time T, so a string passed as a variable of type object reaches
        /// listeners registered for object, not those registered for string.
        /// </summary>
        public static void MessageCall<T>(this object entryPoint, string messageName, T arg0)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName + typeof(T);
            object delegates;
            if (Messages.TryGetValue(_currentMessageName, out delegates))
            {
                var event_ = delegates as List<AllInOne<T>>;
                if (event_ == null)
                {
                    // A key holding another list type ends the call here, without the warning that
                    // the parameterless overload logs.
                    return;
                }
                Array.ForEach(event_.ToArray(), action => { action(arg0); });
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }
           

            if (!_callFromPast)
            {
                // Forwards the plain message name, not the typed key, together with the argument.
                Obvobex.AGUI.Message.Manager.MessageCallFromFuture(entryPoint, messageName, arg0);
            }

            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall<T>(this object entryPoint, MessageName messageName, T arg0)
        {
            MessageCall(entryPoint, messageName.ConvertToString(), arg0);
        }

        public static void MessageRegister<T0, T1>(this object entryPoint, string messageName, AllInOne<T0, T1> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1>>;
                if (list != null)
                {
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    Messages[messageName + typeof(T0) + typeof(T1)] = new List<AllInOne<T0, T1>> { messageListener };
                }
            }
            else
            {
                Messages[messageName + typeof(T0) + typeof(T1)] = new List<AllInOne<T0, T1>> { messageListener };
            }
        }

        public static void MessageRegister<T0, T1>(this object entryPoint, MessageName messageName, AllInOne<T0, T1> messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        public static void MessageUnRegister<T0, T1>(this object entryPoint, string messageName, AllInOne<T0, T1> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1>>;
                if (list != null && list.Contains(messageListener))
                {
                    if (_currentMessageName.Equals(messageName + typeof(T0) + typeof(T1)))
                    {
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister<T0, T1>(this object entryPoint, MessageName messageName, AllInOne<T0, T1> messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Two-argument dispatch; for example, name "Move" with int and float becomes the key
        /// "MoveSystem.Int32System.Single".
        /// </summary>
        public static void MessageCall<T0, T1>(this object entryPoint, string messageName, T0 arg0, T1 arg1)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName + typeof(T0) + typeof(T1);
            object delegates;
            if (Messages.TryGetValue(_currentMessageName, out delegates))
            {
                var event_ = delegates as List<AllInOne<T0, T1>>;
                if (event_ == null)
                {
                    return;
                }
                Array.ForEach(event_.ToArray(), action => { action(arg0, arg1); });
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }

            if (!_callFromPast)
            {
                Obvobex.AGUI.Message.Manager.MessageCallFromFuture(entryPoint, messageName, arg0, arg1);
            }

            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall<T0, T1>(this object entryPoint, MessageName messageName, T0 arg0, T1 arg1)
        {
            MessageCall(entryPoint, messageName.ConvertToString(), arg0, arg1);
        }

        public static void MessageRegister<T0, T1, T2>(this object entryPoint, string messageName, AllInOne<T0, T1, T2> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2>>;
                if (list != null)
                {
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2)] = new List<AllInOne<T0, T1, T2>> { messageListener };
                }
            }
            else
            {
                Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2)] = new List<AllInOne<T0, T1, T2>> { messageListener };
            }
        }

        public static void MessageRegister<T0, T1, T2>(this object entryPoint, MessageName messageName, AllInOne<T0, T1, T2> messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        public static void MessageUnRegister<T0, T1, T2>(this object entryPoint, string messageName, AllInOne<T0, T1, T2> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2>>;
                if (list != null && list.Contains(messageListener))
                {
                    if (_currentMessageName.Equals(messageName + typeof(T0) + typeof(T1) + typeof(T2)))
                    {
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister<T0, T1, T2>(this object entryPoint, MessageName messageName, AllInOne<T0, T1, T2> messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Three-argument dispatch. Unlike the overloads with up to two arguments, it has no
        /// forwarding step, so _callFromPast has no effect here.
        /// </summary>
        public static void MessageCall<T0, T1, T2>(this object entryPoint, string messageName, T0 arg0, T1 arg1, T2 arg2)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName + typeof(T0) + typeof(T1) + typeof(T2);
            object delegates;
            if (Messages.TryGetValue(_currentMessageName, out delegates))
            {
                var event_ = delegates as List<AllInOne<T0, T1, T2>>;
                if (event_ == null)
                {
                    return;
                }
                Array.ForEach(event_.ToArray(), action => { action(arg0, arg1, arg2); });
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }

            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall<T0, T1, T2>(this object entryPoint, MessageName messageName, T0 arg0, T1 arg1, T2 arg2)
        {
            MessageCall(entryPoint, messageName.ConvertToString(), arg0, arg1, arg2);
        }

        /// <summary>
        /// Four-argument registration with the same list handling as the other arities, and the key
        /// is the name followed by four type names.
        /// </summary>
        public static void MessageRegister<T0, T1, T2, T3>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3> messageListener)
        {
            CurrentSender = entryPoint;
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2, T3>>;
                if (list != null)
                {
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3)] = new List<AllInOne<T0, T1, T2, T3>> { messageListener };
                }
            }
            else
            {
                Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3)] = new List<AllInOne<T0, T1, T2, T3>> { messageListener };
            }
            CurrentSender = null;
        }


        public static void MessageRegister<T0, T1, T2, T3>(this object entryPoint, MessageName messageName, AllInOne<T0, T1, T2, T3> messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        public static void MessageUnRegister<T0, T1, T2, T3>(this object entryPoint, string messageName,
            AllInOne<T0, T1, T2, T3> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2, T3>>;
                if (list != null && list.Contains(messageListener))
                {
                    if (_currentMessageName.Equals(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3)))
                    {
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister<T0, T1, T2, T3>(this object entryPoint, MessageName messageName, AllInOne<T0, T1, T2, T3> messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Four-argument dispatch; like the three- and five-argument versions, it does not forward.
        /// </summary>
        public static void MessageCall<T0, T1, T2, T3>(this object entryPoint, string messageName, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3);
            object delegates;
            if (Messages.TryGetValue(_currentMessageName, out delegates))
            {
                var event_ = delegates as List<AllInOne<T0, T1, T2, T3>>;
                if (event_ == null)
                {
                    return;
                }
                Array.ForEach(event_.ToArray(), action => { action(arg0, arg1, arg2, arg3); });
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }

            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall<T0, T1, T2, T3>(this object entryPoint, MessageName messageName, T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            MessageCall(entryPoint, messageName.ConvertToString(), arg0, arg1, arg2, arg3);
        }

        /// <summary>
        /// Five-argument registration; the key is the name followed by five type names.
        /// </summary>
        public static void MessageRegister<T0, T1, T2, T3, T4>(this object entryPoint, string messageName, AllInOne<T0, T1, T2, T3, T4> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2, T3, T4>>;
                if (list != null)
                {
                    if (!list.Contains(messageListener))
                    {
                        list.Add(messageListener);
                    }
                }
                else
                {
                    Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4)] = new List<AllInOne<T0, T1, T2, T3, T4>>
                    { messageListener };
                }
            }
            else
            {
                Messages[messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4)] = new List<AllInOne<T0, T1, T2, T3, T4>>
                { messageListener };
            }
        }

        public static void MessageRegister<T0, T1, T2, T3, T4>(this object entryPoint, MessageName messageName,
            AllInOne<T0, T1, T2, T3, T4> messageListener)
        {
            MessageRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        public static void MessageUnRegister<T0, T1, T2, T3, T4>(this object entryPoint, string messageName,
            AllInOne<T0, T1, T2, T3, T4> messageListener)
        {
            object delegates;
            if (Messages.TryGetValue(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4), out delegates))
            {
                var list = delegates as List<AllInOne<T0, T1, T2, T3, T4>>;
                if (list != null && list.Contains(messageListener))
                {
                    if (_currentMessageName.Equals(messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4)))
                    {
                        ToRemove[messageListener] = list;
                    }
                    else
                    {
                        list.Remove(messageListener);
                    }
                }
            }
        }

        public static void MessageUnRegister<T0, T1, T2, T3, T4>(this object entryPoint, MessageName messageName,
            AllInOne<T0, T1, T2, T3, T4> messageListener)
        {
            MessageUnRegister(entryPoint, messageName.ConvertToString(), messageListener);
        }

        /// <summary>
        /// Five-argument dispatch with the same snapshot and deferred-removal steps and no
        /// forwarding.
        /// </summary>
        public static void MessageCall<T0, T1, T2, T3, T4>(this object entryPoint, string messageName,
            T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            CurrentSender = entryPoint;
            _currentMessageName = messageName + typeof(T0) + typeof(T1) + typeof(T2) + typeof(T3) + typeof(T4);
            object delegates;
            if (Messages.TryGetValue(_currentMessageName, out delegates))
            {
                var event_ = delegates as List<AllInOne<T0, T1, T2, T3, T4>>;
                if (event_ == null)
                {
                    return;
                }
                Array.ForEach(event_.ToArray(), action => { action(arg0, arg1, arg2, arg3, arg4); });
            }
            if (ToRemove.Count > 0)
            {
                foreach (var message in ToRemove)
                {
                    message.Value.Remove(message.Key);
                }
                ToRemove.Clear();
            }

            CurrentSender = null;
            _currentMessageName = string.Empty;
        }

        public static void MessageCall<T0, T1, T2, T3, T4>(this object entryPoint, MessageName messageName,
            T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            MessageCall(entryPoint, messageName.ConvertToString(), arg0, arg1, arg2, arg3, arg4);
        }

        #endregion

        /// <summary>
        /// Dispatches a parameterless message with forwarding suppressed, then clears the flag so
        /// later calls forward normally.
        /// </summary>
        public static void MessageCallFromPast(object entryPoint, string messageName)
        {
            _callFromPast = true;
            MessageCall(entryPoint, messageName);
            _callFromPast = false;
        }

        /// <summary>
        /// T is inferred as object, so only listeners registered as AllInOne&lt;object&gt; under
        /// messageName receive this, through the key messageName + "System.Object".
        /// </summary>
        internal static void MessageCallFromPast(object entryPoint, string messageName, object arg0)
        {
            _callFromPast = true;
            MessageCall(entryPoint, messageName, arg0);
            _callFromPast = false;
        }

        /// <summary>
        /// Both type arguments are object, so this reaches listeners registered as
        /// AllInOne&lt;object, object&gt;, whose key ends in "System.ObjectSystem.Object".
        /// </summary>
        internal static void MessageCallFromPast(object entryPoint, string messageName, object arg0, object arg1)
        {
            _callFromPast = true;
            MessageCall(entryPoint, messageName, arg0, arg1);
            _callFromPast = false;
        }
    }
}
