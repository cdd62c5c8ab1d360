/*
 * Calls Application.LoadLevel with the input scene index and echoes the index to its output. It
 * then fires the success trigger followed by its custom triggers. There is no Error path.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("LoadLevel", "UnityEngine/Application", ParentName = "Application Do")]
	[VisualLogicBlockDescription(
		@"Application.LoadLevel()

Input parameters:
 - index (Int32)

Output parameters:
 - index (Int32)
")]
	public class ApplicationLoadLevelDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(System.Int32), Name = "index")]
		public Variable indexIn;
		[Parameter(VariableType.Output, typeof(System.Int32), Name = "index")]
		public Variable indexOut;
		
		public ApplicationLoadLevelDo()
		{
		}
	
		#region Callbacks
	
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
	
		[EntryTrigger]
		public void In()
		{
			// Unboxing needs a boxed int, so a null or other numeric type throws before any
			// trigger fires.
			UnityEngine.Application.LoadLevel((Int32) indexIn.Value);
			indexOut.Value = indexIn.Value;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
	
		/// <summary>
		/// Returning true reports that this block uses custom triggers, which In activates after
		/// the success trigger.
		/// </summary>
		public override bool GetUseCustomTriggers()
		{   
			return true;
		}
		#endregion
	}
}
