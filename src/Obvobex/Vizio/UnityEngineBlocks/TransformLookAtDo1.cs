/*
 * Exposes Transform.LookAt, in its form that takes a target Transform and a world-up vector, as a
 * visual logic block. When the In entry trigger fires, the block reads the instance from
 * TransformIn. If there is none, it writes a message and fires Error. Otherwise it turns the
 * instance toward the target, copies both inputs to their outputs, stores the instance in result
 * and fires the parameterless trigger.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	/// <summary>
	///Transform.LookAt()
	///
	///Input parameters:
	/// - Transform Instance (Transform)
	/// - target (Transform)
	/// - worldUp (Vector3)
	///
	///Output parameters:
	/// - target (Transform)
	/// - worldUp (Vector3)
	/// </summary>
	
	[VisualLogicBlockAttribute("LookAt", "UnityEngine/Transform" ,ParentName="Transform Do")]
	[VisualLogicBlockDescription(@"Transform.LookAt()

Input parameters:
 - Transform Instance (Transform)
 - target (Transform)
 - worldUp (Vector3)

Output parameters:
 - target (Transform)
 - worldUp (Vector3)
")]
	
	public class TransformLookAtDo1 : LogicBlock
	{
		/// <summary>
		/// Each In variable has a same-named Out variable that gets a copy of the input only after
		/// the call succeeds, so later blocks can reuse the values.
		/// </summary>
		[Parameter(VariableType.In, typeof(Transform), Name="Transform Instance")]
		public Variable TransformIn;
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.In, typeof(Transform), Name="target")]
		public Variable targetIn;
		[Parameter(VariableType.Out, typeof(Transform), Name="target")]
		public Variable targetOut;
		[Parameter(VariableType.In, typeof(Vector3), Name="worldUp")]
		public Variable worldUpIn;
		[Parameter(VariableType.Out, typeof(Vector3), Name="worldUp")]
		public Variable worldUpOut;
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable result;
		
		public TransformLookAtDo1()
			{
			}
		public override void OnInitializeDefaultData() 
			{
				// Registers both output trigger names; "Error" must match the string passed to
				// ActivateTrigger in In.
				RegisterOutputTrigger("Exit");
				RegisterOutputTrigger("Error");
			}
		
		[EntryTrigger()]
		public void In()
		{
			Transform _Transform = TransformIn.Value as Transform;
			// The as-cast gives null both for a missing value and for a value of another type, so
			// both cases reach Error before any other input is read.
			if (_Transform ==  null)
			{
				errorMessage.Value = "Transform Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			// Unboxing worldUp throws if its value is null or not a Vector3; the exception leaves
			// In before any output is written or any trigger fires.
			_Transform.LookAt((Transform)targetIn.Value, (Vector3)worldUpIn.Value);
			targetOut.Value = targetIn.Value;
			worldUpOut.Value = worldUpIn.Value;
			result.Value = _Transform;
			
			ActivateTrigger();
		}
	}
}
