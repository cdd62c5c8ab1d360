/*
 * Loads an asset by path through Resources.Load when In fires and stores it in result. It echoes
 * the path to its output, then hands control on through ActivateTrigger and
 * ActivateCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Resources.Load()
	/// 
	/// Input parameters:
	///  - path (String)
	/// 
	/// Output parameters:
	///  - path (String)
	///  - result (Object)
	/// </summary>
	[VisualLogicBlockAttribute("Load", "UnityEngine/Resources", ParentName = "Resources Do")]
	[VisualLogicBlockDescriptionAttribute("Resources.Load()\r\n\r\nInput parameters:\r\n - path (String)\r\n\r\nOutput parameters:\r\n - path (String)\r\n - result (Object)\r\n")]	
	public class ResourcesLoadDo : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(string), Name="path")]
		
		
	public Variable pathIn;
		
		[ParameterAttribute(VariableType.Result, typeof(string), Name="path")]
		
		
	public Variable pathOut;
		
		[ParameterAttribute(VariableType.Result, typeof(UnityEngine.Object), Name="result")]
		public Variable result;
		
		public ResourcesLoadDo()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			// The path is relative to a Resources folder and given without a file extension. When
			// nothing is found, Unity returns null; that null is stored and control still moves
			// on, since this block registers no error trigger.
			result.Value = Resources.Load((string)pathIn.Value);
			pathOut.Value = pathIn.Value;
				
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
