/*
 * Draws a random float between two inputs when In fires and stores it in result. It echoes min and
 * max to their outputs, then hands control on through ActivateTrigger and ActivateCustomTriggers.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Random.Range()
	/// 
	/// Input parameters:
	///  - min (Single)
	///  - max (Single)
	/// 
	/// Output parameters:
	///  - min (Single)
	///  - max (Single)
	///  - result (Single)
	/// </summary>
	[VisualLogicBlockAttribute("Range", "UnityEngine/Random", ParentName = "Random Do")]
	[VisualLogicBlockDescriptionAttribute(
@"Random.Range()

Input parameters:
 - min (Single)
 - max (Single)

Output parameters:
 - min (Single)
 - max (Single)
 - result (Single)
"
	)]	
	public class RandomRangeDo : LogicBlock
	{
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="min")]
		
		
	public Variable minIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="min")]
		
		
	public Variable minOut;
		
		[ParameterAttribute(VariableType.Variable, typeof(float), Name="max")]
		
		
	public Variable maxIn;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="max")]
		
		
	public Variable maxOut;
		
		[ParameterAttribute(VariableType.Result, typeof(float), Name="result")]
		
	public Variable result;
		
		public RandomRangeDo()
		{
		}
		
		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}
		
		[EntryTriggerAttribute]
		public void In()
		{
			
			// The float casts select the float overload of Random.Range, whose range includes both
			// ends, so min 2 and max 5 can yield any value from 2 to 5. A Value boxed as int fails
			// the unboxing cast and throws.
			result.Value = UnityEngine.Random.Range((float)minIn.Value, (float)maxIn.Value);
			minOut.Value = minIn.Value;
			maxOut.Value = maxIn.Value;
				
			ActivateTrigger();
			ActivateCustomTriggers();
		}
		
		public override bool GetUseCustomTriggers()
		{
			return true;
		}
	}
}
