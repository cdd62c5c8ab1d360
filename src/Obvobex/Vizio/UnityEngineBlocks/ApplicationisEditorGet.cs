/*
 * Exposes Application.isEditor as an output whose value is produced on demand by a get-value
 * callback. No entry trigger or output triggers are involved.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("isEditor", "UnityEngine/Application", ParentName = "Application Get")]
	[VisualLogicBlockDescription("Return isEditor (Boolean) property of Application")]
	public class ApplicationisEditorGet : LogicBlock
	{
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "isEditor")]
		[ParameterEvents(OnGetValueDelegate = "isEditorOut_onGetValue")]
		public Variable isEditor;

		public ApplicationisEditorGet()
		{
		}
	
		#region Callbacks
	
	  /// <summary>
	  /// The attribute refers to this method only by its name string, so the two must be renamed
	  /// together.
	  /// </summary>
	  public void isEditorOut_onGetValue(VariableEventArgs args)
	  {
			args.variableValue = UnityEngine.Application.isEditor;
	  }
	
		#endregion
	}
}
