/*
 * Calls Animation.Play(string) with a clip name taken from an input and publishes the Boolean
 * result. It also echoes the name to its output. It then fires the parameterless trigger on true
 * or FALSE on false. A null instance fires Error with a message.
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
 - animation (String)

Output parameters:
 - animation (String)
 - result (Boolean)
")]
	public class AnimationPlayDo3 : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Animation), Name = "Animation")]
		public Variable AnimationIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Input, typeof(System.String), Name = "animation")]
		public Variable animationIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "animation")]
		public Variable animationOut;
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "result")]
		public Variable result;
		
		public AnimationPlayDo3()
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
			// This direct cast lets a null through to the check below. An input holding some other
			// type throws InvalidCastException here rather than reaching Error.
			UnityEngine.Animation AnimationValue = (UnityEngine.Animation) AnimationIn.Value;
			if(AnimationValue == null)
			{
				errorMessage.Value = "Animation instance is null or destroyed";
				ActivateTrigger("Error");
				return;
			}
			
			// A non-string name value throws on the cast before Play is reached.
			result.Value = AnimationValue.Play((String) animationIn.Value);
			// animationOut is written before branching, so the name is available on both the true
			// and the FALSE path.
			animationOut.Value = animationIn.Value;
	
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
