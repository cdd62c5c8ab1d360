/*
 * Reads the width of a Rect input when In fires, writes it to the width output, then hands control
 * on through ActivateTrigger and ActivateCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return width (Single) property of Rect
	/// </summary>
	[VisualLogicBlockAttribute("width", "UnityEngine/Rect", ParentName = "Rect Get")]
	[VisualLogicBlockDescriptionAttribute("Return width (Single) property of Rect")]	
	public class RectwidthGet : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Rect), Name="Rect")]
		
		public Variable RectIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="width")]
		public Variable widthOut;
		
		public RectwidthGet()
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
			// The stored value comes back unchanged, so a Rect built with width -100 yields -100,
			// not 100.
			widthOut.Value = rect2.width;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
