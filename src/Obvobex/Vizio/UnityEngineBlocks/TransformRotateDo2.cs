/*
 * Exposes the three-float Transform.Rotate overload as a visual logic block. When In fires, the
 * block fetches the instance and fires Error with a message if it is absent. Otherwise it applies
 * the three Euler angles, in degrees, to the instance relative to its own axes. It then echoes the
 * angles to outputs, puts the instance in result and fires the parameterless trigger.
 */
using System;


using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	/// <summary>
	///Transform.Rotate()
	///
	///Input parameters:
	/// - Transform Instance (Transform)
	/// - xAngle (Single)
	/// - yAngle (Single)
	/// - zAngle (Single)
	///
	///Output parameters:
	/// - xAngle (Single)
	/// - yAngle (Single)
	/// - zAngle (Single)
	/// </summary>
	
	[VisualLogicBlockAttribute("Rotate", "UnityEngine/Transform" ,ParentName="Transform Do")]
	
	[VisualLogicBlockDescription(@"Transform.Rotate()

Input parameters:
 - Transform Instance (Transform)
 - xAngle (Single)
 - yAngle (Single)
 - zAngle (Single)

Output parameters:
 - xAngle (Single)
 - yAngle (Single)
 - zAngle (Single)
")]
	public class TransformRotateDo2 : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform Instance")]
		public Variable TransformIn;
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;
		/// <summary>
		/// Each angle input is paired with a same-named output that echoes it after the rotation is
		/// applied.
		/// </summary>
		[Parameter(VariableType.In, typeof(Single), Name="xAngle")]
		public Variable xAngleIn;
		[Parameter(VariableType.Out, typeof(Single), Name="xAngle")]
		public Variable xAngleOut;
		[Parameter(VariableType.In, typeof(Single), Name="yAngle")]
		public Variable yAngleIn;
		[Parameter(VariableType.Out, typeof(Single), Name="yAngle")]
		public Variable yAngleOut;
		[Parameter(VariableType.In, typeof(Single), Name="zAngle")]
		public Variable zAngleIn;
		[Parameter(VariableType.Out, typeof(Single), Name="zAngle")]
		public Variable zAngleOut;
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable result;
		
		public TransformRotateDo2()
			{
			}
		public override void OnInitializeDefaultData() 
			{
				// The trigger names registered here are the ones In fires; Error is used only for
				// a missing instance.
				RegisterOutputTrigger("Exit");
				RegisterOutputTrigger("Error");
			}
		
		[EntryTrigger()]
		public void In()
		{
			Transform _Transform = TransformIn.Value as Transform;
			// A value of a type other than Transform also yields null from the as-cast and so goes
			// to Error.
			if (_Transform ==  null)
			{
				errorMessage.Value = "Transform Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			// The angles add to the current rotation rather than replacing it. For example,
			// calling this twice with (0,45,0) on an unrotated instance leaves it at 90 degrees
			// about Y. A null or non-Single angle makes the unbox throw before any output is set.
			_Transform.Rotate((Single)xAngleIn.Value, (Single)yAngleIn.Value, (Single)zAngleIn.Value);
			xAngleOut.Value = xAngleIn.Value;
			yAngleOut.Value = yAngleIn.Value;
			zAngleOut.Value = zAngleIn.Value;
			result.Value = _Transform;
			
			ActivateTrigger();
		}
	}
}
