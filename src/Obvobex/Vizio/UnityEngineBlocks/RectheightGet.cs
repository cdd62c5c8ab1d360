/*
 * Reads the height of a Rect input when In fires, writes it to the height output, then hands
 * control on through ActivateTrigger and ActivateCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return height (Single) property of Rect
	/// </summary>
	[VisualLogicBlockAttribute("height", "UnityEngine/Rect", ParentName = "Rect Get")]
	[VisualLogicBlockDescriptionAttribute("Return height (Single) property of Rect")]	
	public class RectheightGet : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Rect), Name="Rect")]
		
		public Variable RectIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="height")]
		public Variable heightOut;
		
		public RectheightGet()
		{
		}
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		[EntryTriggerAttribute]
		public void In()
		{
			
			Rect rect2 = (Rect)RectIn.Value;
			// The stored value comes back unchanged, so a Rect built with height -50 yields -50,
			// not 50.
			heightOut.Value = rect2.height;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
