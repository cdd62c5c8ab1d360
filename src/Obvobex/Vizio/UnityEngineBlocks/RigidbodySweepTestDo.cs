/*
 * Asks Unity whether moving a Rigidbody along a direction for a given distance would hit a
 * collider, as a branching visual scripting block. OnInitializeDefaultData registers TRUE, FALSE
 * and Error pins instead of Exit. In runs Rigidbody.SweepTest, writes the answer, the hit details
 * and the mirrored inputs to the output pins, then picks a pin from the answer.
 */
using System;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlockDescription(@"Rigidbody.SweepTest()

Input parameters:
 - Rigidbody Instance (Rigidbody)
 - direction (Vector3)
 - distance (Single)

Output parameters:
 - direction (Vector3)
 - hitInfo (RaycastHit)
 - distance (Single)
 - result (Boolean)
")]
	[VisualLogicBlock("SweepTest", "UnityEngine/Rigidbody", ParentName = "Rigidbody Do")]
	public class RigidbodySweepTestDo : LogicBlock 
	{

		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable RigidbodyIn;
		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;



		[Parameter(VariableType.Input, typeof(Vector3), Name = "direction")]
		public Variable directionIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "direction")]
		public Variable directionOut;

		[Parameter(VariableType.Output, typeof(RaycastHit), Name = "hitInfo")]
		public Variable hitInfoOut;

		[Parameter(VariableType.Input, typeof(float), Name = "distance")]
		public Variable distanceIn;

		[Parameter(VariableType.Output, typeof(float), Name = "distance")]
		public Variable distanceOut;

		[Parameter(VariableType.Output, typeof(Boolean), Name = "result")]
		public Variable result;

		public RigidbodySweepTestDo()
		{
		}

		#region Serialization

		public override void OnInitializeDefaultData(){
			RegisterOutputTrigger("TRUE");
			RegisterOutputTrigger("FALSE");
			RegisterOutputTrigger("Error");
		}

		#endregion

		#region Runtime

		[EntryTrigger]
		public void In()
		{
			// The error message says null or destroyed because Unity's overloaded == treats a
			// destroyed Rigidbody as null.
			var rigidbodyValue = (UnityEngine.Rigidbody)(RigidbodyIn.Value);
			if (rigidbodyValue == null)
			{
				errorMessage.Value = "Rigidbody instance is null or destroyed";
				ActivateTrigger("Error");
				return;
			}
			RaycastHit hitInfo;

			// hitInfo only describes a real contact when SweepTest returns true; on false it is
			// still copied out.
			result.Value = rigidbodyValue.SweepTest((Vector3)directionIn.Value, out hitInfo, (Single)distanceIn.Value);
			directionOut.Value = directionIn.Value;
			hitInfoOut.Value = (RaycastHit)hitInfo;
			distanceOut.Value = distanceIn.Value;

			// The branch reads the answer back from result.Value, so every output is set before
			// either pin fires; the true side calls the unnamed trigger while the false side names
			// FALSE.
			if( ((Boolean)result.Value) == true){
				ActivateTrigger();
			} else {
				ActivateTrigger("FALSE");
			}
		}
		#endregion
	}
}
