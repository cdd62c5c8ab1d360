using System;
using System.Collections.Generic;
using ACCESS.Message;
using ACCESS.FSM;
using Obvobex.AGUI.FSM;

namespace ACCESS.FSM
{
	/// <summary>
	/// Finite State Machine Core
	///
	/// </summary>
	public static class FSMCore
	{
		static bool _init = false;

		static Dictionary<int, List<FSMStates>> _groups;	// Dict of FSMStates Groups

		static Dictionary<int, int> _statesAndGroups ;	// Dict of States Groups and States

		static Dictionary<int, FSMStates> _statesCondition = null; // Dict of States set


		/// <summary>
		/// Determines whether this instance is state active.
		/// </summary>
		/// <returns><c>true</c> if this instance is state active the specified state; otherwise, <c>false</c>.</returns>
		/// <param name="state">State.</param>
		static public bool IsActive(this FSMStates state )
		{
			return IsStateActive( state );
		}

		/// <summary>
		/// Sets the state active.
		/// send message to state Name, Old state set to false, new to true.
		/// </summary>
		/// <param name="state">State that need to be set</param>
		/// <param name="whoSet">Who set.</param>
		static public void SetActive(this FSMStates state, object whoSet)
		{
			SetStateActive( state, whoSet );
		}

		#region Set and Get State with logic
		/// <summary>
		/// Determines whether this instance is state active. Perfome test for state Name.
		/// </summary>
		/// <returns><c>true</c> if this instance is state active the specified state; otherwise, <c>false</c>.</returns>
		/// <param name="state">State.</param>
		static private bool IsStateActive( FSMStates state )
		{


			if ( !_init )
				Init();

			return (_statesCondition.ContainsKey( GetStateGroup( state ) ) // If state in some state
				&& _statesCondition[ GetStateGroup( state ) ] == state ); // Check is state what is ask for.
		}

		/// <summary>
		/// Sets the state active. To old to false and to new to true.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="whoSet">Who set.</param>
		static public void SetStateActive(FSMStates state, object whoSet)
		{
			if (!_init)
				Init();

			bool repeat = false;
			if ( _statesCondition.ContainsKey( GetStateGroup( state ) ) ) // If State Group alredy in collection of processed States
			{
				if ( _statesCondition[ GetStateGroup( state ) ] != state ) //  If state in collection not equal to new State
				{
					Manager.MessageCall( whoSet, _statesCondition[ GetStateGroup( state ) ].ToString(), false );
				}
				else
				{
					repeat = true;
				}
			}
			if ( !repeat )
			{
				_statesCondition[ GetStateGroup( state ) ] = state;
				Manager.MessageCall( whoSet, state.ToString(), true );

				Manager.MessageCall( whoSet, state.ToString(), state );
				Obvobex.AGUI.FSM.FSMCore.SetStateOn( (Obvobex.AGUI.FSM.FSMStates) Enum.Parse( typeof(Obvobex.AGUI.FSM.FSMStates), state.ToString() ), whoSet );
			}
		}

		/// <summary>
		/// Sets states active.
		/// </summary>
		/// <param name="whoSet">Who set.</param>
		/// <param name="states">States.</param>
		static public void SetStatesActive(object whoSet, params FSMStates[] states)
		{
			var c = ( states != null ) ? states.Length : 0;
			if (c == 0) return;
			for (int i = 0; i < c; i++) 
			{
				SetStateActive(states[i], whoSet);
			}
		}
		#endregion

		#region Message Target Branch
		/// <summary>
		/// Registers for state change. Should be fire only once because in logic Game can be only in one State at moment.
		/// i.e. FSMCore.RegisterForStateChange(Message.CurrentSender, FSM.FSMStates.Game_InPlay, FSM.FSMStates.Game_InDebriefing);
		/// </summary>
		/// <param name="registerFor">Target to register for State Message.</param>
		/// <param name="listener">If State message raise this message will be send to Listener.</param>
		/// <param name="fsmStates">FSM states.</param>
		static public void RegisterForStateChange(object registerFor, Manager.AllInOne<FSMStates> listener, params FSMStates[] fsmStates)
		{
			for (int i = fsmStates.Length, j = 0; j < i; j++) 
			{
				Manager.MessageRegister( registerFor, fsmStates[j].ToString(), listener );
			}
		}

		/// <summary>
		/// This one need for UnRegister of target from Message.
		/// i.e. FSMCore.UnRegisterForStateChange(Message.CurrentSender, FSM.FSMStates.Game_InPlay, FSM.FSMStates.Game_InDebriefing);
		/// </summary>
		/// <param name="registerFor">Register for Target.</param>
		/// <param name="listener">Listener.</param>
		/// <param name="fsmStates">FSMStates.</param>
		static public void UnRegisterForStateChange(object registerFor, Manager.AllInOne<FSMStates> listener, params FSMStates[] fsmStates)
		{
			for (int i = fsmStates.Length, j = 0; j < i; j++) 
			{
				Manager.MessageUnRegister( registerFor, fsmStates[j].ToString(), listener );
			}
		}

		/// <summary>
		/// Registers for state change.
		/// </summary>
		/// <param name="registerFor">Target to register for State Message.</param>
		/// <param name="listener">If State message raise this message will be send to Listener.</param>
		/// <param name="fsmStates">FSM states.</param>
		static public void RegisterForStateChange(object registerFor, Manager.AllInOne<bool> listener, params FSMStates[] fsmStates)
		{
			for (int i = fsmStates.Length, j = 0; j < i; j++) 
			{
				Manager.MessageRegister( registerFor, fsmStates[j].ToString(), listener );
			}
		}

		/// <summary>
		/// This one need for UnRegister of target from Message.
		/// </summary>
		/// <param name="registerFor">Register for Target.</param>
		/// <param name="listener">Listener.</param>
		/// <param name="fsmStates">FSMStates.</param>
		static public void UnRegisterForStateChange(object registerFor, Manager.AllInOne<bool> listener, params FSMStates[] fsmStates)
		{
			for (int i = fsmStates.Length, j = 0; j < i; j++) 
			{
				Manager.MessageUnRegister( registerFor, fsmStates[j].ToString(), listener );
			}
		}
		#endregion

		#region Get Targets

		static public object WhoSetLastState()
		{
			return Manager.CurrentSender;
		}

		#endregion

		#region WORK BLOCK

		// There get States Group. State can be divided to group by index
		static private int GetStateGroup( FSMStates state )
		{
			return _statesAndGroups[ (int)state ];
		}

		static public void ClearAllStates()
		{
			Clear();
		}


		// Used to clear all States collection to reset FSM.
		static void Clear()
		{
			_init = false;
			if ( _statesCondition != null )
				_statesCondition.Clear();
		}

		
		// Initialization.
		// Process all states in FSMStates and divide States to Groups by the part before the last _ symbol. 
		static void Init()
		{
			Manager.OnClearListenersRegister( Clear );

			// If some init state present game, then no need to init all.
			if (_statesAndGroups != null) 
			{
				_init = true;
				return;
			}

			_statesCondition = new Dictionary<int, FSMStates>();
			_statesAndGroups = new Dictionary<int, int>();
			_groups = new Dictionary<int, List<FSMStates>>();
			foreach ( string str in Enum.GetNames( typeof (FSMStates) ) )
			{
				int id = str.LastIndexOf( "_", StringComparison.Ordinal );
				if ( id > -1 )
				{
					int groupID = str.Substring( 0, id + 1 ).GetHashCode();
					if ( _groups.ContainsKey( groupID ) )
					{
						if ( _groups[ groupID ] != null )
						{
							_groups[ groupID ].Add( (FSMStates) Enum.Parse( typeof(FSMStates), str ) );
						}
						else
						{
							_groups[ groupID ] = new List<FSMStates>
								{
									(FSMStates) Enum.Parse( typeof(FSMStates), str )
								};
						}
					}
					else
					{
						_groups.Add( groupID, new List<FSMStates>
							{
								(FSMStates) Enum.Parse( typeof(FSMStates), str )
							} );
					}
					_statesAndGroups[ (int) Enum.Parse( typeof(FSMStates), str ) ] = groupID;
				}
				else
				{
					int noGroupID = string.Empty.GetHashCode();
					if ( _groups.ContainsKey( noGroupID ) )
					{
						if ( _groups[ noGroupID ] != null )
						{
							_groups[ noGroupID ].Add( (FSMStates) Enum.Parse( typeof(FSMStates), str ) );
						}
						else
						{
							_groups[ noGroupID ] = new List<FSMStates>
								{
									(FSMStates) Enum.Parse( typeof(FSMStates), str )
								};
						}
					}
					else
					{
						_groups.Add( noGroupID, new List<FSMStates>
							{
								(FSMStates) Enum.Parse( typeof(FSMStates), str )
							} );
					}
					_statesAndGroups[ (int) Enum.Parse( typeof(FSMStates), str ) ] = noGroupID;
				}
			}

			_init = true;
			SetStateActive( FSMStates.NONE, new object() );
		}

		static public bool IsAnyStateActive( FSMStates[] fsmStates )
		{
			if ( fsmStates == null)
				return true;

			int length = fsmStates.Length;
			if ( length == 0 )
				return true;

			for ( int i = 0; i < length; i++ ) 
			{
				if ( IsStateActive( fsmStates[ i ] ) ) 
					return true;
			}
			return false;
		}

		static public List<FSMStates> GetActiveFSMStatesList()
		{
			if (!_init)
				Init();

			List<FSMStates> list = new List<FSMStates>();
			foreach ( var state in _statesCondition )
			{
				list.Add( state.Value );
			}

			return list;
		}
		#endregion

	}
}
