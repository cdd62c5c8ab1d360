/*
 * Adds two Vector3 inputs component by component when In fires and stores the sum as result before
 * the trigger fires; for a = (1,2,3) and b = (4,5,6) the result is (5,7,9).
 */
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	public class Vector3op_AdditionDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(Vector3), Name = "a")]
		public Variable aIn;

		[Parameter(VariableType.Input, typeof(Vector3), Name = "b")]
		public Variable bIn;

		[Parameter(VariableType.Output, typeof(Vector3), Name = "result")]
		public Variable result;

		public override void OnInitializeDefaultData()
		{
			RegisterOutputTrigger("Exit");
		}

		[EntryTrigger]
		public void In()
		{
			result.Value = (Vector3)aIn.Value + (Vector3)bIn.Value;
			ActivateTrigger();
		}
	}
}
