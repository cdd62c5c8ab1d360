/*
 * Exposes Application.isPlaying as an output filled by a get-value callback whenever it is read.
 * There is no entry trigger.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("isPlaying", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return isPlaying (Boolean) property of Application")]
	public class ApplicationisPlayingGet : LogicBlock
	{
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "isPlaying")]
		[ParameterEvents(OnGetValueDelegate = "isPlayingOut_onGetValue")]
		public Variable isPlaying;

		public ApplicationisPlayingGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The name must match the OnGetValueDelegate string above, and the value is read fresh on
	  /// every call.
	  /// </summary>
	  public void isPlayingOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.isPlaying;
	  }
	
		#endregion
	}
}
