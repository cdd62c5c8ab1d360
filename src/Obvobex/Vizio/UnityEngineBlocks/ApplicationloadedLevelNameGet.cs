/*
 * Exposes Application.loadedLevelName as a string output that a get-value callback computes each
 * time it is read. The block has no triggers.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("loadedLevelName", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return loadedLevelName (String) property of Application")]
	public class ApplicationloadedLevelNameGet : LogicBlock
	{
		[ParameterEvents(OnGetValueDelegate = "loadedLevelNameOut_onGetValue")]
		[Parameter(VariableType.Output, typeof(System.String), Name = "loadedLevelName")]
		public Variable loadedLevelName;

		public ApplicationloadedLevelNameGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The value is read when requested, so after a level load the next read returns the new
	  /// name.
	  /// </summary>
	  public void loadedLevelNameOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.loadedLevelName;
	  }
	
		#endregion
	}
}
