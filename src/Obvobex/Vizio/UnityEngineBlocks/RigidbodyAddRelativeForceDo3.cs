/*
 * Applies a force to a Rigidbody in the body's own local coordinate space, built from three float
 * components and a ForceMode, as one visual scripting block. OnInitializeDefaultData registers the
 * Exit and Error pins. In checks the Rigidbody, calls AddRelativeForce, mirrors the x, y, z and
 * mode inputs onto their outputs and passes the body on through result. Only the called Rigidbody
 * method differs from the world-space AddForce block with the same pins.
 */
using System;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("AddRelativeForce", "UnityEngine/Rigidbody", ParentName = "Rigidbody Do")]
	[VisualLogicBlockDescription(@"Rigidbody.AddRelativeForce()

Input parameters:
 - Rigidbody Instance (Rigidbody)
 - x (Single)
 - y (Single)
 - z (Single)
 - mode (ForceMode)

Output parameters:
 - x (Single)
 - y (Single)
 - z (Single)
 - mode (ForceMode)
")]
	public class RigidbodyAddRelativeForceDo3 : LogicBlock 
	{

		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody Instance")]
		public Variable RigidbodyIn;
		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;

		[Parameter(VariableType.Input, typeof(float), Name = "x")]
		public Variable xIn;

		[Parameter(VariableType.Output, typeof(float), Name = "x")]
		public Variable xOut;

		[Parameter(VariableType.Input, typeof(float), Name = "y")]
		public Variable yIn;

		[Parameter(VariableType.Output, typeof(float), Name = "y")]
		public Variable yOut;

		[Parameter(VariableType.Input, typeof(float), Name = "z")]
		public Variable zIn;

		[Parameter(VariableType.Output, typeof(float), Name = "z")]
		public Variable zOut;

		[Parameter(VariableType.Input, typeof(UnityEngine.ForceMode), Name = "mode")]
		public Variable modeIn;

		[Parameter(VariableType.Output, typeof(UnityEngine.ForceMode), Name = "mode")]
		public Variable modeOut;

		[Parameter(VariableType.Output, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable result;

		public RigidbodyAddRelativeForceDo3()
		{
		}

		#region Serialization

		public override void OnInitializeDefaultData(){
			RegisterOutputTrigger("Exit");
			RegisterOutputTrigger("Error");
		}

		#endregion

		#region Runtime

		[EntryTrigger]
		public void In()
		{
			var RigidbodyInValue = RigidbodyIn.Value;

			// Unity's overloaded == makes a destroyed Rigidbody compare equal to null, so it fails
			// here just like a missing or wrongly typed value.
			if(RigidbodyInValue as UnityEngine.Rigidbody == null){
				errorMessage.Value = "Rigidbody Instance is NULL";
				ActivateTrigger("Error");
				return;
			}

			(RigidbodyInValue as UnityEngine.Rigidbody).AddRelativeForce((float)xIn.Value, (float)yIn.Value, (float)zIn.Value, (UnityEngine.ForceMode)modeIn.Value);
			// These copies are written after the force call, so on the error path they are not
			// updated.
			xOut.Value = xIn.Value;
			yOut.Value = yIn.Value;
			zOut.Value = zIn.Value;
			modeOut.Value = modeIn.Value;
			result.Value = RigidbodyInValue;

			ActivateTrigger();
		}

		#endregion
	}
}
