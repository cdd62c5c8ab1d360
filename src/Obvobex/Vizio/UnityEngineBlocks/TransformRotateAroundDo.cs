/*
 * Exposes Transform.RotateAround as a visual logic block. The In entry trigger checks the instance
 * input first and sends a missing one to Error with a message. A present instance is rotated by
 * angle degrees about an axis through point, which changes both its position and its rotation. The
 * three arguments are then echoed to their outputs, result gets the instance and the parameterless
 * trigger fires.
 */
using System;


using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	/// <summary>
	///Transform.RotateAround()
	///
	///Input parameters:
	/// - Transform Instance (Transform)
	/// - point (Vector3)
	/// - axis (Vector3)
	/// - angle (Single)
	///
	///Output parameters:
	/// - point (Vector3)
	/// - axis (Vector3)
	/// - angle (Single)
	/// </summary>
	
	[VisualLogicBlockDescription(@"Transform.RotateAround()

Input parameters:
 - Transform Instance (Transform)
 - point (Vector3)
 - axis (Vector3)
 - angle (Single)

Output parameters:
 - point (Vector3)
 - axis (Vector3)
 - angle (Single)
")]
	
	
	
	[VisualLogicBlockAttribute("RotateAround", "UnityEngine/Transform" ,ParentName="Transform Do")]
	
	public class TransformRotateAroundDo : LogicBlock
	{
		/// <summary>
		/// Inputs and outputs come in pairs; each output is written only after RotateAround
		/// returns, so a failed call leaves earlier output values in place.
		/// </summary>
		[Parameter(VariableType.In, typeof(Transform), Name="Transform Instance")]
		public Variable TransformIn;
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.In, typeof(Vector3), Name="point")]
		public Variable pointIn;
		[Parameter(VariableType.Out, typeof(Vector3), Name="point")]
		public Variable pointOut;
		[Parameter(VariableType.In, typeof(Vector3), Name="axis")]
		public Variable axisIn;
		[Parameter(VariableType.Out, typeof(Vector3), Name="axis")]
		public Variable axisOut;
		[Parameter(VariableType.In, typeof(Single), Name="angle")]
		public Variable angleIn;
		[Parameter(VariableType.Out, typeof(Single), Name="angle")]
		public Variable angleOut;
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable result;
		
		public TransformRotateAroundDo()
			{
			}
		public override void OnInitializeDefaultData() 
			{
				RegisterOutputTrigger("Exit");
				RegisterOutputTrigger("Error");
			}
		
		[EntryTrigger()]
		public void In()
		{
			Transform _Transform = TransformIn.Value as Transform;
			// This check runs before any argument is unboxed, so a missing instance reports Error
			// even when the other inputs are unset.
			if (_Transform ==  null)
			{
				errorMessage.Value = "Transform Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			// Example: an instance at (1,0,0) rotated about point (0,0,0) with axis (0,1,0) and
			// angle 90 moves to (0,0,-1). Each unbox throws when its value is null or of another
			// type.
			_Transform.RotateAround((Vector3)pointIn.Value, (Vector3)axisIn.Value, (Single)angleIn.Value);
			pointOut.Value = pointIn.Value;
			axisOut.Value = axisIn.Value;
			// angle is copied as the boxed Single it arrived as, with no normalising, so 450 stays
			// 450 on the output.
			angleOut.Value = angleIn.Value;
			result.Value = _Transform;
			
			ActivateTrigger();
		}
	}
}
