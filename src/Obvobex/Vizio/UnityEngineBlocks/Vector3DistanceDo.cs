/*
 * Computes the straight-line distance between two Vector3 inputs when In fires. It passes both
 * inputs through to outputs, then fires the default trigger and any custom triggers.
 */
using System;
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Vector3.Distance()
	/// 
	/// Input parameters:
	///  - a (Vector3)
	///  - b (Vector3)
	/// 
	/// Output parameters:
	///  - a (Vector3)
	///  - b (Vector3)
	///  - result (Single)
	///</summary>
	[VisualLogicBlock("Distance", "Math/Vector3", ParentName = "Vector3 Do")]
	[VisualLogicBlockDescription("Vector3.Distance()\r\n\r\nInput parameters:\r\n - a (Vector3)\r\n - b (Vector3)\r\n\r\nOutput parameters:\r\n - a (Vector3)\r\n - b (Vector3)\r\n - result (Single)\r\n")]
	public class Vector3DistanceDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "a")]
		public Variable aIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "a")]
		public Variable aOut;

		[Parameter(VariableType.Input, typeof(Vector3), Name = "b")]
		public Variable bIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "b")]
		public Variable bOut;

		[Parameter(VariableType.Output, typeof(float), Name = "result")]
		public Variable result;

		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}

		[EntryTrigger]
		public void In()
		{
			// For a = (0,0,0) and b = (3,4,0) the result is 5, and swapping a and b gives the same
			// value; an empty input makes the cast throw before any output is written.
			result.Value = Vector3.Distance((Vector3)aIn.Value,(Vector3)bIn.Value);
			aOut.Value = aIn.Value;
			bOut.Value = bIn.Value;
			ActivateTrigger();
			ActivateCustomTriggers();
		}

		/// <summary>
		/// Returning true is what opts this block into the custom triggers that In fires after the
		/// default one.
		/// </summary>
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
