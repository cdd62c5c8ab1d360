/*
 * Extracts the world-space impact point from a RaycastHit input when In fires and writes it to the
 * point output. It then hands control on through ActivateTrigger and ActivateCustomTriggers.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return point (Vector3) property of RaycastHit
	/// </summary>
	[VisualLogicBlockAttribute("point", "UnityEngine/RaycastHit", ParentName = "RaycastHit Get")]
	[VisualLogicBlockDescriptionAttribute("Return point (Vector3) property of RaycastHit")]	
	public class RaycastHitpointGet : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(RaycastHit), Name="RaycastHit")]
		
		public Variable RaycastHitIn;
		
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="point")]
		public Variable pointOut;
		
		public RaycastHitpointGet()
		{
		}
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		[EntryTriggerAttribute]
		public void In()
		{
			
			// Unboxing copies the RaycastHit struct. It throws if the input is null or holds
			// another type, in which case no output is written and no trigger runs.
			RaycastHit raycastHit2 = (RaycastHit)RaycastHitIn.Value;
			pointOut.Value = raycastHit2.point;
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
