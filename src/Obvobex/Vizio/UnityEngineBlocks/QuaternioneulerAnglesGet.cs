/*
 * Reads the Euler angles of a Quaternion input when In fires, writes them to the eulerAngles
 * output, then hands control on through ActivateTrigger and ActivateCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return eulerAngles (Vector3) property of Quaternion
	/// </summary>
	[VisualLogicBlockAttribute("eulerAngles", "Math/Quaternion", ParentName = "Quaternion Get")]
	[VisualLogicBlockDescriptionAttribute("Return eulerAngles (Vector3) property of Quaternion")]	
	public class QuaternioneulerAnglesGet : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(Quaternion), Name="Quaternion")]
		
		public Variable QuaternionIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="eulerAngles")]
		public Variable euleranglesOut;
		
		public QuaternioneulerAnglesGet()
		{
		}
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		[EntryTriggerAttribute]
		public void In()
		{
			
			Quaternion quat2 = (Quaternion)QuaternionIn.Value;
			// Unity returns degrees, each wrapped into 0..360. For example, a rotation of -90
			// degrees about Y comes back as (0, 270, 0).
			euleranglesOut.Value = quat2.eulerAngles;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
