/*
 * Wraps Camera.WorldToScreenPoint as a visual logic block. In reads a camera and a world position,
 * converts the position to screen space and passes the input position through unchanged. If the
 * camera is missing, it writes a message and fires the Error trigger instead.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("WorldToScreenPoint", "UnityEngine/Camera", ParentName = "Camera Do")]
    [VisualLogicBlockDescription(@"Camera.WorldToScreenPoint()

Input parameters:
 - Camera Instance (Camera)
 - position (Vector3)

Output parameters:
 - position (Vector3)
 - result (Vector3)
")]
    public class CameraWorldToScreenPointDo : LogicBlock
    {
        /// <summary>
        /// Camera whose projection is used for the conversion.
        /// </summary>
        [Parameter(VariableType.Input, typeof(UnityEngine.Camera), Name = "Camera Instance")]
        public Variable CameraIn;

      
      
        [Parameter(VariableType.Input, typeof(Vector3), Name = @"position")]
        public Variable positionIn;

       
      
        [Parameter(VariableType.Output, typeof(Vector3), Name = @"position")]
        public Variable positionOut;

        [Parameter(VariableType.Output, typeof(Vector3), Name = @"result")]
        public Variable result;

       
        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;


        public CameraWorldToScreenPointDo()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Exit and Error are registered here, and In fires exactly one of them on each call.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
           // The as cast gives null for an unset input or a non-Camera value, and Unity's equality
           // also counts a destroyed camera as null, so all three cases end on Error.
           var cam = CameraIn.Value as Camera;
           if (cam == null)
           {
               errorMessage.Value = "Camera Instance is NULL";
               ActivateTrigger("Error");
               return;
           }

            // The unboxing cast throws if position is unset or is not a Vector3. The result's x
            // and y are pixels measured from the bottom-left corner, and z is the distance in
            // front of the camera in world units.
            result.Value = cam.WorldToScreenPoint((Vector3)positionIn.Value);
            // The outputs are written before the trigger fires, so blocks reached through it can
            // read both values.
            positionOut.Value = positionIn.Value;
            ActivateTrigger();
        }
    }
}
