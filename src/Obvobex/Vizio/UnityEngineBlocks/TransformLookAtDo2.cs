/*
 * Exposes the Transform.LookAt overload that takes a world position and a world-up vector as a
 * visual logic block. When the In entry trigger fires, the block checks the instance input. A
 * missing instance sets the error message and fires Error. Otherwise the instance turns to face
 * the point, both vectors are echoed to outputs, result receives the instance and the
 * parameterless trigger fires.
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
	/// - worldPosition (Vector3)
	/// - worldUp (Vector3)
	///
	///Output parameters:
	/// - worldPosition (Vector3)
	/// - worldUp (Vector3)
	/// </summary>
	
	[VisualLogicBlockDescription(@"Transform.LookAt()

Input parameters:
 - Transform Instance (Transform)
 - worldPosition (Vector3)
 - worldUp (Vector3)

Output parameters:
 - worldPosition (Vector3)
 - worldUp (Vector3)
")]
	[VisualLogicBlockAttribute("LookAt", "UnityEngine/Transform" ,ParentName="Transform Do")]
	
	public class TransformLookAtDo2 : LogicBlock
	{
		/// <summary>
		/// Each input has a matching output of the same name and type, filled with an echo of the
		/// input after LookAt returns.
		/// </summary>
		[Parameter(VariableType.In, typeof(Transform), Name="Transform Instance")]
		public Variable TransformIn;
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.In, typeof(Vector3), Name="worldPosition")]
		public Variable worldPositionIn;
		[Parameter(VariableType.Out, typeof(Vector3), Name="worldPosition")]
		public Variable worldPositionOut;
		[Parameter(VariableType.In, typeof(Vector3), Name="worldUp")]
		public Variable worldUpIn;
		[Parameter(VariableType.Out, typeof(Vector3), Name="worldUp")]
		public Variable worldUpOut;
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable result;
		
		public TransformLookAtDo2()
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
			// Unity's overloaded equality on a Transform-typed variable also counts a destroyed
			// object as null, so such an instance takes the Error path too.
			if (_Transform ==  null)
			{
				errorMessage.Value = "Transform Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			// Example: an instance at (0,0,0) given worldPosition (0,0,5) and worldUp (0,1,0) ends
			// with its forward axis along +Z, which is the identity rotation; both unboxes throw
			// if their value is null or not a Vector3.
			_Transform.LookAt((Vector3)worldPositionIn.Value, (Vector3)worldUpIn.Value);
			worldPositionOut.Value = worldPositionIn.Value;
			worldUpOut.Value = worldUpIn.Value;
			result.Value = _Transform;
			
			ActivateTrigger();
		}
	}
}
