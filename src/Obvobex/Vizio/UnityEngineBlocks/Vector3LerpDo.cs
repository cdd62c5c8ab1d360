/*
 * Blends between two Vector3 inputs by a factor t when In fires and writes the blended point as
 * the result. It also copies from, to and t to their outputs, then fires the default and custom
 * triggers.
 */
using System;
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Vector3.Lerp()
	/// 
	/// Input parameters:
	///  - from (Vector3)
	///  - to (Vector3)
	///  - t (Single)
	/// 
	/// Output parameters:
	///  - from (Vector3)
	///  - to (Vector3)
	///  - t (Single)
	///  - result (Vector3)
	///</summary>
	[VisualLogicBlock("Lerp", "Math/Vector3", ParentName = "Vector3 Do")]
	[VisualLogicBlockDescription("Vector3.Lerp()\r\n\r\nInput parameters:\r\n - from (Vector3)\r\n - to (Vector3)\r\n - t (Single)\r\n\r\nOutput parameters:\r\n - from (Vector3)\r\n - to (Vector3)\r\n - t (Single)\r\n - result (Vector3)\r\n")]
	public class Vector3LerpDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "from")]
		public Variable fromIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "from")]
		public Variable fromOut;

		[Parameter(VariableType.Input, typeof(Vector3), Name = "to")]
		public Variable toIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "to")]
		public Variable toOut;

		[Parameter(VariableType.Input, typeof(float), Name = "t")]
		public Variable tIn;

		[Parameter(VariableType.Output, typeof(float), Name = "t")]
		public Variable tOut;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "result")]
		public Variable result;

		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}

		[EntryTrigger]
		public void In()
		{
			// Vector3.Lerp clamps t to 0..1, so with from = (0,0,0), to = (10,0,0) and t = 0.25
			// the result is (2.5,0,0), while t = 1.5 gives (10,0,0), the same as t = 1.
			result.Value = Vector3.Lerp((Vector3)fromIn.Value,(Vector3)toIn.Value,(float)tIn.Value);
			fromOut.Value = fromIn.Value;
			toOut.Value = toIn.Value;
			tOut.Value = tIn.Value;
			// All outputs are written before any trigger fires, so blocks reached through the
			// triggers read this call's values.
			ActivateTrigger();
			ActivateCustomTriggers();
		}

		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
