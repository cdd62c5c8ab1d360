/*
 * When In fires, outputs a copy of a Vector3 input with its x component replaced, then fires the
 * default and custom triggers.
 */
using System;
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Sets x (Single) field of Vector3
	///</summary>
	[VisualLogicBlock("x", "Math/Vector3", ParentName = "Vector3 Set")]
	[VisualLogicBlockDescription("Sets x (Single) field of Vector3")]
	public class Vector3xSet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "Vector3")]
		public Variable Vector3In;

		[Parameter(VariableType.Input, typeof(float), Name = "x")]
		public Variable xIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "Vector3")]
		public Variable Vector3Out;

		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;

		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}

		[EntryTrigger]
		public void In()
		{
			// Vector3 is a struct, so unboxing gives a local copy, and changing its x does not
			// alter the value stored in the input variable.
			Vector3 THIS = (Vector3)Vector3In.Value;
			// For an input of (1,2,3) and x = 9 the output is (9,2,3).
			THIS.x = (float)xIn.Value;
			Vector3Out.Value = THIS;
			ActivateTrigger();
			ActivateCustomTriggers();
		}

		/// <summary>
		/// Returning true opts this block into the custom triggers that In fires after the default
		/// one.
		/// </summary>
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
