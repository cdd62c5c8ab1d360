/*
 * Maps a pixel position to normalized viewport coordinates through the input Camera. It writes the
 * result, echoes the input position and fires success. A null or wrong-typed camera sets Error
 * Message and fires Error, and both outputs are left untouched.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("ScreenToViewportPoint", "UnityEngine/Camera", ParentName = "Camera Do")]
	[VisualLogicBlockDescription(
		@"Camera.ScreenToViewportPoint()

Input parameters:
 - Camera Instance (Camera)
 - position (Vector3)

Output parameters:
 - position (Vector3)
 - result (Vector3)
")]
	public class CameraScreenToViewportPointDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Camera), Name = "Camera Instance")]
		public Variable CameraIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Input, typeof(UnityEngine.Vector3), Name = "position")]
		public Variable positionIn;
		[Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name = "position")]
		public Variable positionOut;
		[Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name = "result")]
		public Variable result;
		
		public CameraScreenToViewportPointDo()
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
			UnityEngine.Camera CameraValue = CameraIn.Value as UnityEngine.Camera;
			if(CameraValue == null)
			{
				errorMessage.Value = "Camera Instance is NULL";
				ActivateTrigger("Error");
				return;
			}
			
			// For a camera covering a full 1920x1080 screen, pixel (960, 540) maps to x 0.5 and y
			// 0.5. A null or non-Vector3 input throws on the cast.
			result.Value = CameraValue.ScreenToViewportPoint((UnityEngine.Vector3) positionIn.Value);
			positionOut.Value = positionIn.Value;
			ActivateTrigger();
		}
	
		#endregion
	}
}
