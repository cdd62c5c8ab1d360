/*
 * Wraps CharacterController.Move as a visual logic block. In moves the given controller by a
 * displacement vector, outputs the collision flags Unity reports and passes the motion through. If
 * the controller is missing, it writes an error message and fires Error without moving anything.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("Move", "UnityEngine/CharacterController", ParentName = "CharacterController Do")]
    [VisualLogicBlockDescription(@"CharacterController.Move()

Input parameters:
 - CharacterController Instance (CharacterController)
 - motion (Vector3)

Output parameters:
 - motion (Vector3)
 - result (CollisionFlags)
")]
    public class CharacterControllerMoveDo : LogicBlock
    {
        /// <summary>
        /// Controller to move. It must be attached to a live GameObject to pass the null check.
        /// </summary>
        [Parameter(VariableType.Input, typeof(CharacterController ), Name = @"CharacterController Instance")]
        public Variable CharacterControllerIn;

      
      
        [Parameter(VariableType.Input, typeof(Vector3), Name = @"motion")]
        public Variable motionIn;

       
      
        [Parameter(VariableType.Output, typeof(Vector3), Name = @"motion")]
        public Variable motionOut;

        [Parameter(VariableType.Output, typeof(CollisionFlags), Name = @"result")]
        public Variable result;

       
        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;


        public CharacterControllerMoveDo()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // In fires one of these two triggers on each call.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
           // The as cast turns a wrong type into null, and Unity's equality also treats a
           // destroyed controller as null.
           var charController = CharacterControllerIn.Value as CharacterController ;
           if (charController == null)
           {
               errorMessage.Value = "CharacterController Instance is NULL";
               ActivateTrigger("Error");
               return;
           }

            // Move applies the vector as an absolute displacement and does no time scaling here. A
            // speed of 5 units per second at a 0.02 s step therefore needs motion = 5 × 0.02 =
            // 0.1. The returned CollisionFlags say which sides touched, for example Below when the
            // controller lands.
            result.Value = charController.Move((Vector3)motionIn.Value);
            // The unmodified input motion is echoed so that callers can chain it into further
            // blocks.
            motionOut.Value = motionIn.Value;
            ActivateTrigger();
        }
    }
}
