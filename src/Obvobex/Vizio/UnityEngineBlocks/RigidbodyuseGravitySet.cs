/*
 * Sets whether a Rigidbody is affected by gravity from a boolean input pin and passes the same
 * Rigidbody on through its output pin. In fires Error with a message when the input is null or a
 * destroyed Unity object, and otherwise writes useGravity before firing the success trigger.
 */
using System;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlockDescription("Sets useGravity (Boolean) property of Rigidbody")]
	[VisualLogicBlock("useGravity", "UnityEngine/Rigidbody", ParentName = "Rigidbody Set")]
	public class RigidbodyuseGravitySet : LogicBlock 
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable RigidbodyIn;

		[Parameter(VariableType.Input, typeof(bool), Name = "useGravity")]
		public Variable useGravityIn;

		[Parameter(VariableType.Output, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable RigidbodyOut;

		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;

		public RigidbodyuseGravitySet()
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
			var RigidbodyInValue = RigidbodyIn.Value as UnityEngine.Rigidbody;

			if (RigidbodyInValue == null){
				errorMessage.Value = "Rigidbody is NULL";
				ActivateTrigger("Error");
			} else if (RigidbodyInValue.GetType() == typeof(UnityEngine.Rigidbody)) {
				// This runs only when the runtime type is exactly Rigidbody; a non-null value
				// failing that test fires neither trigger.
				RigidbodyInValue.useGravity = (bool)useGravityIn.Value;
				RigidbodyOut.Value = RigidbodyInValue;

				ActivateTrigger();
			}
		}

		#endregion
	}
}
