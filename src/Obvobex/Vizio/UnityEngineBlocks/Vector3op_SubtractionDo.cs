/*
 * Subtracts b from a component by component when In fires and writes the difference to result;
 * order matters, so a = (5,5,5) and b = (1,2,3) give (4,3,2), and swapping them negates that.
 */
using UnityEngine;

using System.Xml.Serialization;

using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	public class Vector3op_SubtractionDo : LogicBlock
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
			result.Value = (Vector3)aIn.Value - (Vector3)bIn.Value;
			ActivateTrigger();
		}
	}
}
