/*
 * Reads the clip property of an input Animation into the clip output and fires success. When the
 * input is null, destroyed or not an Animation, it fires Error with a message.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("clip", "UnityEngine/Animation", ParentName = "Animation Get")]
	[VisualLogicBlockDescription("Return clip (AnimationClip) property of Animation")]
	public class AnimationclipGet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Animation), Name = "Animation")]
		public Variable AnimationIn;
		[Parameter(VariableType.Output, typeof(UnityEngine.AnimationClip), Name = "clip")]
		public Variable clipOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public AnimationclipGet()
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
			// This is a constant true, so ok == result just repeats the non-null test.
			bool result = true;
	
			UnityEngine.Animation AnimationValue = AnimationIn.Value as UnityEngine.Animation;
			bool ok = (AnimationValue != null);
			if(ok == false)
			{
				errorMessage.Value = "Animation is NULL";
				ActivateTrigger("Error");
			}
			else if(ok == result)
			{
				// clip may itself be null when the Animation has no default clip, and that null is
				// passed on without an Error.
				clipOut.Value = AnimationValue.clip;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
