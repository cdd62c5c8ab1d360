/*
 * Maps each FSMStates value to its enum name through a dictionary that is built on the first
 * ConvertToString call.
 */
using System;
using System.Collections.Generic;

namespace ACCESS.FSM
{
	public static class MessageNamesExtender
	{
		static bool _init = false;
		static Dictionary<int, string> _strings = new Dictionary<int, string>();
		static private void ProcessNames()
		{
			_strings = new Dictionary<int, string>();
			var names = Enum.GetNames( typeof ( FSMStates ) );
			for ( int i = names.Length, j = 0; j < i; j++ )
			{
				int id = (int)Enum.Parse( typeof ( FSMStates ), names[ j ] );
				// When two names share one value, the first name GetNames returns is kept.
				if ( !_strings.ContainsKey( id ) )
				{
					_strings.Add( id, names[ j ] );
				}
			}
			_init = true;
		}

		static public string ConvertToString(this FSMStates name)
		{
			if ( !_init )
				ProcessNames();

			return _strings[ (int) name ];
		}
	}
}
