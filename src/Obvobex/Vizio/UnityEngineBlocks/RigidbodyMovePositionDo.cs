using System.Linq;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	// This configures an entry within the visual scripting tool's "library" menu.
	[VisualLogicBlock("MovePosition", "UnityEngine/Rigidbody", ParentName = "Rigidbody Do")]
	[VisualLogicBlockDescription(@"Rigidbody.MovePosition()

Input parameters:
 - Rigidbody Instance (Rigidbody)
 - position (Vector3)

Output parameters:
 - position (Vector3)
")]
	// This configures a class which will be deserialized from the tool's XML format to actual working object-oriented code.
	public class RigidbodyMovePositionDo : LogicBlock 
	{

		// This defines a pin on the tool that points "inwards", a value that is consumed by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody Instance")]
		public Variable RigidbodyIn;
		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;

		// This defines a pin on the tool that points "inwards", a value that is consumed by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Input, typeof(Vector3), Name = "position")]
		public Variable positionIn;

		// This defines a pin on the tool that points "outwards", a value that is produced by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Output, typeof(Vector3), Name = "position")]
		public Variable positionOut;

		// This defines a pin on the tool that points "outwards", a value that is produced by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Output, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable result;

		public RigidbodyMovePositionDo()
		{
		}

		#region Serialization

		public override void OnInitializeDefaultData(){
			// This sets up the input/output pins you see on the tool.

			// Designate an output pin that represents completion in a success state.
			RegisterOutputTrigger("Exit");
			// Designate an output pin that represents completion in an error state.
			RegisterOutputTrigger("Error");
		}

		#endregion

		#region Runtime

		// This indicates the entry point for this block.  The tool supports exactly one entry point per block.  The name of the method is not
		// important, however it is helpful to have it match the pin name.  It can be a value trigger, so that it automatically executed when
		// a given expression evaluates to true, or it can be a custom event, which allows you to control when it executes.
		[EntryTrigger]
		public void In()
		{
			// This retrieves the stored value for the variable: RigidbodyIn.
			var RigidbodyInValue = RigidbodyIn.Value;

			if(RigidbodyInValue as UnityEngine.Rigidbody == null){
				// This assigns a value to the output variable: errorMessage.
				errorMessage.Value = "Rigidbody Instance is NULL";
				// This activates an output pin, calling any blocks connected to it to execute.
				ActivateTrigger("Error");
				return;
			}

			// This invokes a method: RigidbodyInValue.MovePosition
			(RigidbodyInValue as UnityEngine.Rigidbody).MovePosition((UnityEngine.Vector3)positionIn.Value);

			// This assigns a value to the output variable: positionOut.
			positionOut.Value = positionIn.Value;

			// This assigns a value to the output variable: result.
			result.Value = RigidbodyInValue;

			// This activates an output pin, calling any blocks connected to it to execute.
			ActivateTrigger();
		}

		#endregion
	}
}
