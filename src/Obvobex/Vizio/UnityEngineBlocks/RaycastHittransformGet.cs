/*
 * Extracts the Transform of whatever a RaycastHit struck when In fires and writes it to the
 * transform output. It then hands control on through ActivateTrigger and ActivateCustomTriggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return transform (Transform) property of RaycastHit
	/// </summary>
	[VisualLogicBlockAttribute("transform", "UnityEngine/RaycastHit", ParentName = "RaycastHit Get")]
	[VisualLogicBlockDescriptionAttribute("Return transform (Transform) property of RaycastHit")]	
	public class RaycastHittransformGet : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(RaycastHit), Name="RaycastHit")]
		
		public Variable RaycastHitIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Transform), Name="transform")]
		public Variable transformOut;
		
		public RaycastHittransformGet()
		{
		}
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		[EntryTriggerAttribute]
		public void In()
		{
			
			RaycastHit raycastHit2 = (RaycastHit)RaycastHitIn.Value;
			// Unity reports the attached Rigidbody's Transform if there is one, otherwise the
			// Collider's. It returns null when the hit has no collider, and that null flows to the
			// output unchecked.
			transformOut.Value = raycastHit2.transform;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
