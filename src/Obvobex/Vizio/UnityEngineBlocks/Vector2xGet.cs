/*
 * Exposes the x component of a Vector2 input as a float output that is computed when it is read,
 * so no entry trigger is needed.
 */
using System;
using UnityEngine;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return x (Single) field of Vector2
	///</summary>
	[VisualLogicBlock("x", "Math/Vector2", ParentName = "Vector2 Get")]
	[VisualLogicBlockDescription("Return x (Single) field of Vector2")]
	public class Vector2xGet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector2), Name = "Vector2")]
		public Variable Vector2In;

		[Parameter(VariableType.Output, typeof(float), Name = "x")]
		[ParameterEvents(OnGetValueDelegate = "xOutOut_onGetValue")]
		public Variable xOut;

		public void xOutOut_onGetValue(VariableEventArgs args)
		{
			// The unboxing cast throws if the input is empty or holds another type.
			args.variableValue = ((Vector2)Vector2In.Value).x;
		}
	}
}
