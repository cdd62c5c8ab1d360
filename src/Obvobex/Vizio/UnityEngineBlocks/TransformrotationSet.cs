/*
 * Sets Transform.rotation in world space when the In entry trigger fires. A missing instance
 * writes a message and fires Error. Otherwise the instance takes the rotation input, is passed on
 * through TransformOut, and the parameterless trigger fires.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	[VisualLogicBlockDescription("Sets rotation (Quaternion) property of Transform")]
	[VisualLogicBlockAttribute("rotation", "UnityEngine/Transform" ,ParentName="Transform Set")]

	public class TransformrotationSet : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform")]
		public Variable TransformIn;
		
		[Parameter(VariableType.In, typeof(Quaternion), Name="rotation")]
		public Variable rotationIn;
		
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable TransformOut;
		
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;	
		
		public TransformrotationSet()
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
			// With ivalue fixed at true, the else-if is reached exactly when the instance is
			// non-null.
			bool ivalue = true;
			Transform _Transform = TransformIn.Value as Transform;
			bool isNotNull = _Transform != null;
			
			if (!isNotNull)
			{
				errorMessage.Value = "Transform is NULL";
				ActivateTrigger("Error");
			}
			else if(isNotNull == ivalue)
			{
				// The world rotation replaces the current one rather than adding to it, and
				// children turn with the instance. Unboxing throws if rotationIn is null or not a
				// Quaternion, leaving TransformOut unset and no trigger fired.
				_Transform.rotation = (Quaternion)rotationIn.Value;
				TransformOut.Value = _Transform;
				
				ActivateTrigger();
			}	
			
		}
	}
}
