/*
 * Calls Animation.Play() on the input instance and routes on its Boolean result. True leaves
 * through the parameterless ActivateTrigger call and false through FALSE. A null or wrong-typed
 * instance sets Error Message and fires Error.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("Play", "UnityEngine/Animation", ParentName = "Animation Do")]
	[VisualLogicBlockDescription(
		@"Animation.Play()

Input parameters:
 - Animation Instance (Animation)

Output parameters:
 - result (Boolean)
")]
	public class AnimationPlayDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Animation), Name = "Animation")]
		public Variable AnimationIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "result")]
		public Variable result;
		
		public AnimationPlayDo()
		{
		}
	
		#region Callbacks
	
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("TRUE");
			RegisterOutputTrigger("FALSE");
			RegisterOutputTrigger("Error");
		}
	
		[EntryTrigger]
		public void In()
		{
			UnityEngine.Animation AnimationValue = AnimationIn.Value as UnityEngine.Animation;
			
			if(AnimationValue == null)
			{
				errorMessage.Value = "Animation Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			
			// The result is stored before branching, so the result output always matches the
			// trigger taken.
			result.Value = AnimationValue.Play();
	
			// The unboxing is safe here because the line above just stored a bool.
			if((Boolean) result.Value)
			{
				ActivateTrigger();
			}
			else
			{
				ActivateTrigger("FALSE");
			}
		}
	
		#endregion
	}
}
