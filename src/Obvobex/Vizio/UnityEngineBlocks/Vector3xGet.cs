/*
 * Exposes the x component of a Vector3 input as a float output that is computed when it is read,
 * so no entry trigger is needed.
 */
using System;
using UnityEngine;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return x (Single) field of Vector3
	///</summary>
	[VisualLogicBlock("x", "Math/Vector3", ParentName = "Vector3 Get")]
	[VisualLogicBlockDescription("Return x (Single) field of Vector3")]
	public class Vector3xGet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "Vector3")]
		public Variable Vector3In;

		[Parameter(VariableType.Output, typeof(float), Name = "x")]
		[ParameterEvents(OnGetValueDelegate = "xOutOut_onGetValue")]
		public Variable xOut;

		public void xOutOut_onGetValue(VariableEventArgs args)
		{
			// The unboxing cast throws if the input is empty or holds another type.
			args.variableValue = ((Vector3)Vector3In.Value).x;
		}
	}
}
