/*
 * Sets Transform.position in world space when In fires. A missing instance sends an error message
 * through Error. Otherwise the instance is moved to the position input, forwarded on TransformOut,
 * and the parameterless trigger fires.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	[VisualLogicBlockDescription("Sets position (Vector3) property of Transform")]
	[VisualLogicBlockAttribute("position", "UnityEngine/Transform" ,ParentName="Transform Set")]

	public class TransformpositionSet : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform")]
		public Variable TransformIn;
		
		[Parameter(VariableType.In, typeof(Vector3), Name="position")]
		public Variable positionIn;
		
		[Parameter(VariableType.Out, typeof(Transform), Name="Transform")]
		public Variable TransformOut;
		
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;	
		
		public TransformpositionSet()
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
			// ivalue never changes from true, so the second branch is taken whenever the instance
			// is present.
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
				// Moving the Transform also moves its children, since their positions are relative
				// to it. Unboxing throws if positionIn is null or not a Vector3, before
				// TransformOut is written.
				_Transform.position = (Vector3)positionIn.Value;
				TransformOut.Value = _Transform;
				
				ActivateTrigger();
			}	
			
		}
	}
}
