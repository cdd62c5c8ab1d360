using System;

using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	// Designate a visual scripting block with a default name/path, and a parent name that allows behaviors to be defined generically for all properties.
	[VisualLogicBlock("detectCollisions", "UnityEngine/Rigidbody", ParentName = "Rigidbody Set")]
	[VisualLogicBlockDescription("Sets detectCollisions (Boolean) property of Rigidbody")]
	public class RigidbodydetectCollisionsSet : LogicBlock 
	{
		// This defines a pin on the tool that points "inwards", a value that is consumed by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Input, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable RigidbodyIn;

		[Parameter(VariableType.Input, typeof(bool), Name = "detectCollisions")]
		public Variable detectCollisionsIn;

		// This defines a pin on the tool that points "outwards", a value that is produced by this block during execution.  Its name will be shown on the tool.
		[Parameter(VariableType.Output, typeof(UnityEngine.Rigidbody), Name = "Rigidbody")]
		public Variable RigidbodyOut;

		[Parameter(VariableType.Output, typeof(string), Name = "Error Message")]
		public Variable errorMessage;

		public RigidbodydetectCollisionsSet()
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
			var RigidbodyInValue = RigidbodyIn.Value as UnityEngine.Rigidbody;

			if (RigidbodyInValue == null){
				errorMessage.Value = "Rigidbody is NULL";
				ActivateTrigger("Error");
			} else if (RigidbodyInValue.GetType() == typeof(UnityEngine.Rigidbody)) {
				RigidbodyInValue.detectCollisions = (bool)detectCollisionsIn.Value;
				// This assigns a value to the output variable: RigidbodyOut.
				RigidbodyOut.Value = RigidbodyInValue;

				// This activates an output pin, calling any blocks connected to it to execute.
				ActivateTrigger();
			}
		}

		#endregion
	}
}
