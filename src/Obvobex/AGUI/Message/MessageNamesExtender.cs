/*
 * Converts Name values to their enum member names through a cache that is built the first time
 * ConvertToString is called.
 */
using System;
using System.Collections.Generic;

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
		}
}
