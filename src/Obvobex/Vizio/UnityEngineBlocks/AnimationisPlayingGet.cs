/*
 * Reads Animation.isPlaying into a Boolean output and fires success. A null, destroyed or
 * wrong-typed input sets Error Message and fires Error, and isPlaying is left unwritten.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("isPlaying", "UnityEngine/Animation", ParentName = "Animation Get")]
	[VisualLogicBlockDescription("Return isPlaying (Boolean) property of Animation")]
	public class AnimationisPlayingGet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Animation), Name = "Animation")]
		public Variable AnimationIn;
		[Parameter(VariableType.Output, typeof(System.Boolean), Name = "isPlaying")]
		public Variable isplayingOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public AnimationisPlayingGet()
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
			// Because this stays true, the else-if below runs whenever ok is true.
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
				// The value is sampled once per In call, so the output holds that snapshot until
				// the block fires again.
				isplayingOut.Value = AnimationValue.isPlaying;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
