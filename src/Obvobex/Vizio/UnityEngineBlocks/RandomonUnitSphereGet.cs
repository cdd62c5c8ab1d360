/*
 * Exposes Random.onUnitSphere as a pull-style output with no entry trigger. Its value, a random
 * vector of length 1, is produced by the handler named in the output's attribute.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	/// <summary>
	/// Return onUnitSphere (Vector3) property of Random
	/// </summary>
	[VisualLogicBlockAttribute("onUnitSphere", "UnityEngine/Random", ParentName = "Random Get")]
	[VisualLogicBlockDescriptionAttribute("Return onUnitSphere (Vector3) property of Random")]	
	public class RandomonUnitSphereGet : LogicBlock
	{
		[ParameterEventsAttribute(OnGetValueDelegate = "onUnitSphereOut_onGetValue")]
		[ParameterAttribute(VariableType.Result, typeof(Vector3), Name="onUnitSphere")]
		public Variable onUnitSphere;
		
		public RandomonUnitSphereGet()
		{
		}
		
		/// <summary>
		/// The attribute above refers to this method by its name as a string, so renaming either
		/// one means renaming the other.
		/// </summary>
		public void onUnitSphereOut_onGetValue(VariableEventArgs args)
		{
			args.variableValue = UnityEngine.Random.onUnitSphere;
		}
	}
}
