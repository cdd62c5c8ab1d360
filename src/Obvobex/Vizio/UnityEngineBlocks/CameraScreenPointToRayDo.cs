/*
 * Converts a screen position into a world-space Ray through the input Camera. It writes the Ray to
 * result, echoes the position and fires success. A null or wrong-typed camera fires Error with a
 * message and writes neither output.
 */
using UnityEngine;
using System;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
	[VisualLogicBlock("ScreenPointToRay", "UnityEngine/Camera", ParentName = "Camera Do")]
	[VisualLogicBlockDescription(
		@"Camera.ScreenPointToRay()

Input parameters:
 - Camera Instance (Camera)
 - position (Vector3)

Output parameters:
 - position (Vector3)
 - result (Ray)
")]
	public class CameraScreenPointToRayDo : LogicBlock
	{
		[Parameter(VariableType.Input, typeof(UnityEngine.Camera), Name = "Camera Instance")]
		public Variable CameraIn;
		[Parameter(VariableType.Output, typeof(System.String), Name = "Error Message")]
		public Variable errorMessage;
		[Parameter(VariableType.Input, typeof(UnityEngine.Vector3), Name = "position")]
		public Variable positionIn;
		[Parameter(VariableType.Output, typeof(UnityEngine.Vector3), Name = "position")]
		public Variable positionOut;
		[Parameter(VariableType.Output, typeof(UnityEngine.Ray), Name = "result")]
		public Variable result;
		
		public CameraScreenPointToRayDo()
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
			
			// Screen positions are in pixels from the bottom-left corner, and the z component is
			// ignored. Unboxing requires a boxed Vector3, and a null input throws here.
			result.Value = CameraValue.ScreenPointToRay((UnityEngine.Vector3) positionIn.Value);
			// The input position is echoed so downstream blocks can chain on it without reading
			// the source again.
			positionOut.Value = positionIn.Value;
			ActivateTrigger();
		}
	
		#endregion
	}
}
