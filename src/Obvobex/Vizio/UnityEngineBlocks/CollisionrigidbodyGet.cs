/*
 * Reads Collision.rigidbody as a visual logic block. In outputs the rigidbody involved in the
 * given collision and fires the default trigger. A null collision writes a message and fires Error
 * instead.
 */
using Obvobex.Vizio.Runtime; 
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescription(@"Return rigidbody (Rigidbody) property of Collision")]
    [VisualLogicBlock(@"rigidbody", @"UnityEngine/Collision", ParentName = @"Collision Get")]
    public class CollisionrigidbodyGet : LogicBlock
    {
        /// <summary>
        /// Collision data to read, usually from a collision callback.
        /// </summary>
        [Parameter(VariableType.Input, typeof(Collision), Name = @"Collision")]
        public Variable CollisionIn;

        [Parameter(VariableType.Output, typeof(Rigidbody), Name = @"rigidbody")]
        public Variable rigidbodyOut;

        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public CollisionrigidbodyGet()
             : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Each call to In fires one of these two triggers.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Controls whether the collision is null or not 
            bool pointerisnull = true;
            // An unset input or a non-Collision value both become null through the as cast.
            var optr = CollisionIn.Value as Collision;
            // With pointerisnull fixed at true, the else-if is equivalent to depthptr, so every
            // call takes exactly one branch.
            bool depthptr = optr != null;

            if (!depthptr)
            {
                errorMessage.Value = "Collision is NULL";
                ActivateTrigger("Error");
            }
            else if (depthptr == pointerisnull)
            {

                // The value is null when the collider that was hit has no Rigidbody, so downstream
                // blocks may receive null even though Exit fired.
                rigidbodyOut.Value = optr.rigidbody;
                ActivateTrigger();
             

            }
        }
    }
}
