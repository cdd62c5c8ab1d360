using System.Linq;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	// This configures an entry within the visual scripting tool's "library" menu.
	// This configures a class which will be deserialized from the tool's XML format to actual working object-oriented code.
	// This indicates tooltip documentation in the library menu.
	[VisualLogicBlockDescription(@"Rigidbody.Sleep()

Input parameters:
 - Rigidbody Instance (Rigidbody)

")]
	[VisualLogicBlock("Sleep", "UnityEngine/Rigidbody", ParentName = "Rigidbody Do")]
	public class RigidbodySleepDo : LogicBlock 
	{

		// This defines a pin on the tool that points "inwards", a value that is consumed by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody Instance")]
		public Variable RigidbodyIn;

		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Output, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable result;

		public RigidbodySleepDo()
		{
		}

		#region Serialization

		public override void OnInitializeDefaultData(){
			RegisterOutputTrigger("Exit");
			RegisterOutputTrigger("Error");
		}

		#endregion

		#region Runtime

		[EntryTrigger]
		public void In()
		{
			var RigidbodyInValue = RigidbodyIn.Value;

			if(RigidbodyInValue as UnityEngine.Rigidbody == null){
				errorMessage.Value = "Rigidbody Instance is NULL";
				ActivateTrigger("Error");
				return;
			}

			(RigidbodyInValue as UnityEngine.Rigidbody).Sleep();

			result.Value = RigidbodyInValue;

			ActivateTrigger();
		}

		#endregion
	}
}
