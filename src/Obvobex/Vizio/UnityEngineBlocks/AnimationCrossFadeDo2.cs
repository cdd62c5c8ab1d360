/*
 * Wraps Animation.CrossFade(string) as a visual logic block. When In fires, it reads an Animation
 * and a clip name from its inputs and starts the cross-fade. It then echoes the name and the
 * instance to its outputs and fires the success trigger. A missing instance sets Error Message and
 * fires Error instead.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("CrossFade", "UnityEngine/Animation", ParentName = "Animation Do")]
	[VisualLogicBlockDescription(
		@"Animation.CrossFade()

Input parameters:
 - Animation Instance (Animation)
 - animation (String)

Output parameters:
 - animation (String)
")]
	public class AnimationCrossFadeDo2 : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Animation), Name = "Animation Instance")]
		public Variable AnimationIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Input, typeof(System.String), Name = "animation")]
		public Variable animationIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "animation")]
		public Variable animationOut;
		[Parameter(VariableType.Output, typeof(UnityEngine.Animation), Name = "Animation")]
		public Variable result;
		
		public AnimationCrossFadeDo2()
		{
		}
	
		#region Callbacks
	
		public override void OnInitializeDefaultData()
		{
			// Both triggers that In can leave by are registered here, and Error is the one In
			// names explicitly.
			RegisterOutputTrigger("Exit");
			RegisterOutputTrigger("Error");
		}
	
		[EntryTrigger]
		public void In()
		{		
			UnityEngine.Animation AnimationValue = AnimationIn.Value as UnityEngine.Animation;
			// The 'as' cast turns a value of another type into null, and Unity's == treats a
			// destroyed Animation as null, so both cases end on Error.
			if(AnimationValue == null)
			{
				errorMessage.Value = "Animation Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			// The string cast throws InvalidCastException if the input holds a non-string value.
			AnimationValue.CrossFade((String) animationIn.Value);
			animationOut.Value = animationIn.Value;
			result.Value = AnimationValue;
			ActivateTrigger();
		}
	
		#endregion
	}
}
