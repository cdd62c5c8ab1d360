/*
 * Sets Camera.fov from a float input, stores the camera in CameraOut and fires success. A null or
 * wrong-typed camera sets Error Message and fires Error.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("fov", "UnityEngine/Camera", ParentName = "Camera Set")]
	[VisualLogicBlockDescription("Sets fov (Single) property of Camera")]
	public class CamerafovSet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Camera), Name = "Camera Instance")]
		public Variable CameraIn;
		[Parameter(VariableType.Input, typeof(System.Single), Name = "fov")]
		public Variable fovIn;
		public Variable CameraOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public CamerafovSet()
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
			// result is constant, so the else-if below is simply the non-null case.
			bool result = true;
	
			UnityEngine.Camera CameraValue = CameraIn.Value as UnityEngine.Camera;
			bool ok = (CameraValue != null);
			if(ok == false)
			{
				errorMessage.Value = "Camera is NULL";
				ActivateTrigger("Error");
			}
			else if(ok == result)
			{			
				// Unboxing needs a boxed float: an int or double throws InvalidCastException, and
				// null throws NullReferenceException.
				CameraValue.fov = (Single) fovIn.Value;
				CameraOut.Value = CameraValue;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
