/*
 * Converts Name and FSMStates values to their enum member names through caches that are built the
 * first time ConvertToString is called for each enum.
 */
using System;
using System.Collections.Generic;
using Obvobex.AGUI.FSM;

namespace Obvobex.AGUI.Message
{
		public static class MessageNamesExtender
		{
				private static bool _init;

				private static Dictionary<Name, string> _strings = new Dictionary<Name, string>();
		
				private static void ProcessNames()
				{
						_strings = new Dictionary<Name, string>();
						var names = Enum.GetNames(typeof (Name));
						for (int i = 0, count = names.Length; i < count; i++)
						{
								// Aliased members share one value; only the first name seen for
								// that value is stored.
								if (!_strings.ContainsKey((Name)Enum.Parse(typeof (Name), names[i])))
								{
										_strings.Add((Name)Enum.Parse(typeof (Name), names[i]), names[i]);
								}
						}
						_init = true;
				}
	
				public static string ConvertToString(this Name name)
				{
						if (!_init)
						{
								ProcessNames();
						}
						// Throws KeyNotFoundException for a Name value that has no named member.
						return _strings[name];
				}

				private static Dictionary<FSMStates, string> _states;

				public static string ConvertToString(this FSMStates state)
				{
						if (_states == null)
						{
								_states = new Dictionary<FSMStates, string>();
								foreach (string n in Enum.GetNames(typeof (FSMStates)))
								{
										if (!_states.ContainsKey((FSMStates)Enum.Parse(typeof (FSMStates), n)))
										{
												_states.Add((FSMStates)Enum.Parse(typeof (FSMStates), n), n);
										}
								}
						}
						return _states[state];
				}
		}
}
