/*
 * Tracks one active state per group of FSMStates values, where a group is every enum name that
 * shares the text up to its last underscore. Init builds the state-to-group table once from the
 * enum names and then activates NONE, and the public entry points call it lazily. SetStateOn
 * records the new state in _statesCondition, uses Manager messages named after the states to
 * announce the old one off and the new one on, and then mirrors the change to ACCESS.FSM.FSMCore.
 * Listeners attach through RegisterForStateChange, and ClearAllStates or a Manager listener clear
 * empties the record of active states.
 */
using System;
using System.Collections.Generic;
using Obvobex.AGUI.Message;
using Manager = Obvobex.AGUI.Message.Manager;
using UnityEngine;

namespace Obvobex.AGUI.FSM
{
		public static class FSMCore
		{
				private static bool _init;
				/// <summary>
				/// Group key to the states in that group, filled by Init.
				/// </summary>
				private static Dictionary<int, List<FSMStates>>	_groups;
				/// <summary>
				/// Enum value as an int to its group key, which is the hash of the name prefix.
				/// </summary>
				private static Dictionary<int, int>				_statesAndGroups;
				/// <summary>
				/// Group key to the state currently active in that group; a group with no entry has
				/// no active state.
				/// </summary>
				private static Dictionary<int, FSMStates>		_statesCondition;
				/// <summary>
				/// Number of SetStateOn calls within the frame stored in _lastFrame, used to stop
				/// runaway chains of state changes.
				/// </summary>
				private static int								_currentCount;
				private static int								_lastFrame;
		
				public static bool GetStateCondition(FSMStates state)
				{
						if (!_init)
						{
								Init();
						}
						// True only when this exact state is the one recorded for its group.
						return _statesCondition.ContainsKey(GetStateGroup(state)) && _statesCondition[GetStateGroup(state)] == state;
				}
		
				public static void SetStateOn(FSMStates state, object whoSet)
				{
						// The counter restarts whenever the rendered frame changes. The 251st call
						// in one frame logs a warning, pauses the editor through Debug.Break and
						// drops the change.
						if (_lastFrame != Time.renderedFrameCount)
						{
								_currentCount = 0;
								_lastFrame    = Time.renderedFrameCount;
						}
						if (++_currentCount > 250)
						{
								Debug.LogWarning("Break FSM loop");
								Debug.Break();
								return;
						}
				
						if (!_init)
						{
								Init();
						}
				
						bool abort = false;
				
						// When another state of the same group is active, it first gets a false
						// bool message, so its listeners see it turn off before the new one turns
						// on. Setting the state that is already active aborts with no messages at
						// all.
						if (_statesCondition.ContainsKey(GetStateGroup(state)))
						{
								if (_statesCondition[GetStateGroup(state)] != state)
								{
										whoSet.MessageCall(_statesCondition[GetStateGroup(state)].ConvertToString(), false);
								}
								else
								{
										abort = true;
								}
						}
						if (!abort)
						{
								// The new state then sends two messages, true to bool listeners
								// and the state itself to FSMStates listeners. These are separate
								// channels because Manager keys include the argument type.
								_statesCondition[GetStateGroup(state)] = state;
								whoSet.MessageCall(state.ConvertToString(), true);
								whoSet.MessageCall(state.ConvertToString(), state);

								// The conversion goes by name, so ACCESS.FSM.FSMStates needs a
								// member with the same name, or Enum.Parse throws.
								ACCESS.FSM.FSMCore.SetStateActive((ACCESS.FSM.FSMStates)Enum.Parse(typeof(ACCESS.FSM.FSMStates), state.ConvertToString()), whoSet);
						}
				}
		
				/// <summary>
				/// The listener receives the state only when one of the given states becomes
				/// active, never when it is switched off.
				/// </summary>
				public static void RegisterForStateChange(object registerFor, Manager.AllInOne<FSMStates> listener, params FSMStates[] fsmStates)
				{
						int count = fsmStates.Length;
						for (int i = 0; i < count; i++)
						{
								registerFor.MessageRegister(fsmStates[i].ConvertToString(), listener);
						}
				}
		
				public static void UnRegisterForStateChange(object registerFor, Manager.AllInOne<FSMStates> listener, params FSMStates[] fsmStates)
				{
						int count = fsmStates.Length;
						for (int i = 0; i < count; i++)
						{
								registerFor.MessageUnRegister(fsmStates[i].ConvertToString(), listener);
						}
				}
		
				/// <summary>
				/// The listener receives true when a given state is activated and false when
				/// another state in its group replaces it.
				/// </summary>
				public static void RegisterForStateChange(object registerFor, Manager.AllInOne<bool> listener, params FSMStates[] fsmStates)
				{
						int count = fsmStates.Length;
						for (int i = 0; i < count; i++)
						{
								registerFor.MessageRegister(fsmStates[i].ConvertToString(), listener);
						}
				}
		
				public static void UnRegisterForStateChange(object registerFor, Manager.AllInOne<bool> listener, params FSMStates[] fsmStates)
				{
						int count = fsmStates.Length;
						for (int i = 0; i < count; i++)
						{
								registerFor.MessageUnRegister(fsmStates[i].ConvertToString(), listener);
						}
				}
		
				/// <summary>
				/// Manager.CurrentSender is set only while a message is being dispatched, so this
				/// returns the setter when called from inside a state-change listener.
				/// </summary>
				public static object WhoSetLastState()
				{
						return Manager.CurrentSender;
				}
		
				/// <summary>
				/// Throws KeyNotFoundException for an int cast that is not a named member of
				/// FSMStates.
				/// </summary>
				private static int GetStateGroup(FSMStates state)
				{
						return _statesAndGroups[(int) state];
				}

				public static void ClearAllStates()
				{
						Clear();
						ACCESS.FSM.FSMCore.ClearAllStates();
				}
		
				/// <summary>
				/// Runs as a Manager clear handler. It leaves the group tables built, so the next
				/// Init only registers again and marks the core ready.
				/// </summary>
				private static void Clear()
				{
						_init = false;
						if (_statesCondition != null)
						{
								_statesCondition.Clear();
						}
				}
		
				private static void Init()
				{
						// Runs on every Init, including after Clear, because
						// Manager.ClearListeners forgets all clear handlers.
						Manager.OnClearListenersRegister(Clear);
				
						if (_statesAndGroups != null)
						{
								_init = true;
								return;
						}
		
						_statesCondition = new Dictionary<int, FSMStates>();
						_statesAndGroups = new Dictionary<int, int>();
						_groups = new Dictionary<int, List<FSMStates>>();
				
						string[] statesStringList = Enum.GetNames(typeof(FSMStates));
				
						foreach (string stateName in statesStringList)
						{
								// Example: "MENU_OPEN" and "MENU_CLOSED" both give the prefix
								// "MENU_" (the underscore is included), so they share a group and
								// activating one deactivates the other. Names without an
								// underscore all fall into one common group.
								int index = stateName.LastIndexOf("_", StringComparison.Ordinal);
								if (index > -1)
								{
										string str = stateName.Substring(0, index + 1);
										int group = str.GetHashCode();
										if (_groups.ContainsKey(group))
										{
												if (_groups[group] != null)
												{
														_groups[group].Add((FSMStates) Enum.Parse(typeof (FSMStates), stateName));
												}
												else
												{
														_groups[group] = new List<FSMStates>{(FSMStates) Enum.Parse(typeof (FSMStates), stateName)};
												}
										}
										else
										{
												_groups.Add(group, new List<FSMStates>{(FSMStates) Enum.Parse(typeof (FSMStates), stateName)});
										}
										_statesAndGroups[(int) Enum.Parse(typeof (FSMStates), stateName)] = group;
								}
								else
								{
										int group = string.Empty.GetHashCode();
										if (_groups.ContainsKey(group))
										{
												if (_groups[group] != null)
												{
														_groups[group].Add((FSMStates) Enum.Parse(typeof (FSMStates), stateName));
												}
												else
												{
														_groups[group] = new List<FSMStates>{(FSMStates) Enum.Parse(typeof (FSMStates), stateName)};
												}
										}
										else
										{
												_groups.Add(group, new List<FSMStates>{(FSMStates) Enum.Parse(typeof (FSMStates), stateName)});
										}
										_statesAndGroups[(int) Enum.Parse(typeof (FSMStates), stateName)] = group;
								}
						}
				
						_init = true;
				
						// The starting state goes through SetStateOn, so listeners of NONE are
						// notified and the ACCESS mirror is set as well.
						SetStateOn(FSMStates.NONE, new object());
				}
		
				/// <summary>
				/// A null or empty array means no restriction and yields true. Otherwise the result
				/// is true as soon as any listed state is active in its group.
				/// </summary>
				public static bool IsAnyStateValid(FSMStates[] fsmStates)
				{
						if (fsmStates == null)
						{
								return true;
						}
						int length = fsmStates.Length;
						if (length == 0)
						{
								return true;
						}
						for (var i = 0; i < length; ++i)
						{
								if (GetStateCondition(fsmStates[i]))
								{
										return true;
								}
						}
						return false;
				}
		
				public static List<FSMStates> GetActiveFSMStatesList()
				{
						if (!_init)
						{
								Init();
						}
		
						// The list holds one entry per group that has an active state, in
						// dictionary enumeration order.
						List<FSMStates> outList = new List<FSMStates>();
		
						foreach (var item in _statesCondition)
						{
								outList.Add(item.Value);
						}
		
						return outList;
				}
		}
}
