/*
 * Reads Camera.fov, the vertical field of view in degrees, into a float output and fires success.
 * A null, destroyed or wrong-typed camera fires Error with a message.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("fov", "UnityEngine/Camera", ParentName = "Camera Get")]
	[VisualLogicBlockDescription("Return fov (Single) property of Camera")]
	public class CamerafovGet : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Camera), Name = "Camera Instance")]
		public Variable CameraIn;
		[Parameter(VariableType.Output, typeof(System.Single), Name = "fov")]
		public Variable fovOut;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		
		public CamerafovGet()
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
			// This stays true, so the else-if below runs exactly when the camera is non-null.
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
				// The value is captured once per In call.
				fovOut.Value = CameraValue.fov;
				ActivateTrigger();
			}
		}
	
		#endregion
	}
}
