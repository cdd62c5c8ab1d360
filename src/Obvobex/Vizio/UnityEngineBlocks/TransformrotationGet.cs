/*
 * Reads Transform.rotation, the world-space orientation, when the In entry trigger fires. The
 * quaternion goes to rotationOut and the parameterless trigger fires, or Error fires with a
 * message when the Transform input is missing.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	[VisualLogicBlockDescription("Return rotation (Quaternion) property of Transform")]
	[VisualLogicBlockAttribute("rotation", "UnityEngine/Transform" ,ParentName="Transform Get")]

	public class TransformrotationGet : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform")]
		public Variable TransformIn;
		
		[Parameter(VariableType.Out, typeof(Quaternion), Name="rotation")]
		public Variable rotationOut;
		
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;	
		
		public TransformrotationGet()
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
			// ivalue stays true, so the else-if branch runs whenever isNotNull is true.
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
				// Quaternion is a struct, so rotationOut keeps this orientation even if the
				// Transform later turns; this is world rotation, including any rotation from
				// parents.
				rotationOut.Value = _Transform.rotation;
				ActivateTrigger();
			}	
			
		}
	}
}
