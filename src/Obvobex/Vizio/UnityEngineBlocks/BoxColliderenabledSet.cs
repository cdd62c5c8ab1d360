/*
 * Sets enabled on a BoxCollider from a Boolean input, passes the collider to its output and fires
 * success. A null, destroyed or wrong-typed collider sets Error Message and fires Error.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("enabled", "UnityEngine/BoxCollider", ParentName = "[Inherited] BoxCollider Set")]
	[VisualLogicBlockDescription("Sets enabled (Boolean) property of BoxCollider")]
	public class BoxColliderenabledSet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.BoxCollider), Name="BoxCollider")]
		public Variable BoxColliderIn;
		[Parameter(VariableType.Input, typeof(System.Boolean), Name = "enabled")]
		public Variable enabledIn;
		[Parameter(VariableType.Output, typeof(UnityEngine.BoxCollider), Name = "BoxCollider")]
		public Variable BoxColliderOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public BoxColliderenabledSet()
		{
		}
	
		#region Callbacks
	
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
			RegisterOutputTrigger("Error");
		}
	
		[EntryTrigger]
		public void In()
		{			
			// result is never reassigned, so the else-if below is taken exactly when the collider
			// is non-null.
			bool result = true;
	
			UnityEngine.BoxCollider BoxColliderValue = BoxColliderIn.Value as UnityEngine.BoxCollider;
			bool ok = (BoxColliderValue != null);
			if(ok == false)
			{
				errorMessage.Value = "BoxCollider is NULL";
				ActivateTrigger("Error");
			}
			else if(ok == result)
			{
				// Unboxing needs a boxed bool, so a null input throws NullReferenceException here
				// instead of going to Error.
				BoxColliderValue.enabled = (Boolean) enabledIn.Value;
				BoxColliderOut.Value = BoxColliderValue;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
