/*
 * Exposes Application.isWebPlayer as an output produced on demand by a get-value callback, with no
 * triggers of its own.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("isWebPlayer", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return isWebPlayer (Boolean) property of Application")]
	public class ApplicationisWebPlayerGet : LogicBlock
	{
		[ParameterEvents(OnGetValueDelegate = "isWebPlayerOut_onGetValue")]
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "isWebPlayer")]
		public Variable isWebPlayer;

		public ApplicationisWebPlayerGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The attribute links to this method by its name string, and each call reads the current
	  /// flag.
	  /// </summary>
	  public void isWebPlayerOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.isWebPlayer;
	  }
	
		#endregion
	}
}
