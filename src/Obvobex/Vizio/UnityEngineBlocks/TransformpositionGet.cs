/*
 * Reads Transform.position, the world-space position, when In fires. The block outputs the
 * position and fires the parameterless trigger, or fires Error with a message when the Transform
 * input is missing.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	[VisualLogicBlockAttribute("position", "UnityEngine/Transform" ,ParentName="Transform Get")]
	[VisualLogicBlockDescription("Return position (Vector3) property of Transform")]

	public class TransformpositionGet : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform")]
		public Variable TransformIn;
		
		[Parameter(VariableType.Out, typeof(Vector3), Name="position")]
		public Variable positionOut;
		
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;	
		
		public TransformpositionGet()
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
			// ivalue is always true, which makes the else-if condition equal to isNotNull.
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
				// Vector3 is a struct, so the output holds a boxed snapshot that later movement of
				// the Transform does not change.
				positionOut.Value = _Transform.position;
				ActivateTrigger();
			}	
			
		}
	}
}
