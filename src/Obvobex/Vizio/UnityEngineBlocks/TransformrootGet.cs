/*
 * Reads Transform.root when the In entry trigger fires. The root goes to rootOut, followed by the
 * parameterless trigger, or a message goes out through Error when the Transform input is missing.
 */
using System.Xml.Serialization;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks 
{
	[VisualLogicBlockAttribute("root", "UnityEngine/Transform" ,ParentName="Transform Get")]
	[VisualLogicBlockDescription("Return root (Transform) property of Transform")]

	public class TransformrootGet : LogicBlock
	{
		[Parameter(VariableType.In, typeof(Transform), Name="Transform")]
		public Variable TransformIn;
		
		[Parameter(VariableType.Out, typeof(Transform), Name="root")]
		public Variable rootOut;
		
		[Parameter(VariableType.Out, typeof(string), Name="Error Message")]
		public Variable errorMessage;	
		
		public TransformrootGet()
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
			// ivalue is a constant true, so the else-if reduces to else.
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
				// root is the topmost Transform in the hierarchy, and it is the instance itself
				// when the instance has no parent, so this output is never null here.
				rootOut.Value = _Transform.root;
				ActivateTrigger();
			}	
			
		}
	}
}
