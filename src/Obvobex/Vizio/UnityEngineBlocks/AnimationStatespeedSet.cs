/*
 * Sets speed on an AnimationState taken from its input, passes the same state to its output and
 * fires success. A null or wrong-typed state sets Error Message and fires Error instead.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("speed", "UnityEngine/AnimationState", ParentName = "AnimationState Set")]
	[VisualLogicBlockDescription("Sets speed (Single) property of AnimationState")]
	public class AnimationStatespeedSet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.AnimationState), Name="AnimationState")]
		public Variable AnimationStateIn;
		[Parameter(VariableType.Input, typeof(System.Single), Name = "speed")]
		public Variable speedIn;
		[Parameter(VariableType.Output, typeof(UnityEngine.AnimationState), Name = "AnimationState")]
		public Variable AnimationStateOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public AnimationStatespeedSet()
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
			// result never changes from true, so the else-if below runs exactly when ok is true,
			// and every call takes one of the two branches.
			bool result = true;
	
			UnityEngine.AnimationState AnimationStateValue = AnimationStateIn.Value as UnityEngine.AnimationState;
			bool ok = (AnimationStateValue != null);
			if(ok == false)
			{
				errorMessage.Value = "AnimationState is NULL";
				ActivateTrigger("Error");
			}
			else if(ok == result)
			{			
				// Unboxing to Single needs a boxed float: a double or int throws
				// InvalidCastException, and null throws NullReferenceException.
				AnimationStateValue.speed = (Single) speedIn.Value;
				AnimationStateOut.Value = AnimationStateValue;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
