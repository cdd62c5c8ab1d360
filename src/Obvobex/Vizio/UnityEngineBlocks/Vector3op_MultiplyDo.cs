/*
 * Scales a Vector3 by a float when In fires and stores the product as result before the trigger
 * fires; each component is multiplied, so a = (1,-2,3) with d = 2 gives (2,-4,6), and d = 0 gives
 * the zero vector.
 */
using UnityEngine;

using System.Reflection;
using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	public class Vector3op_MultiplyDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "a")]
		public Variable aIn;

		[Parameter(VariableType.Input, typeof(float), Name = "d")]
		public Variable dIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "result")]
		public Variable result;

		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}

		[Obfuscation(Feature = "renaming", Exclude = true)]
		[EntryTrigger]
		public void In()
		{
			Vector3 THIS = (Vector3)aIn.Value;
			result.Value = THIS * (float)dIn.Value;
			ActivateTrigger();
		}
	}
}
