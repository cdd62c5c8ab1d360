/*
 * Reads Collision.gameObject as a visual logic block. In takes a collision and outputs the
 * GameObject that was hit, firing the default trigger. For a null input, it writes an error
 * message and fires Error.
 */
using Obvobex.Vizio.Runtime; 
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock(@"gameObject", @"UnityEngine/Collision", ParentName = @"Collision Get")]
    [VisualLogicBlockDescription(@"Return gameObject (GameObject) property of Collision")]
    public class CollisiongameObjectGet : LogicBlock
    {
        /// <summary>
        /// Collision data to read, usually from a collision callback.
        /// </summary>
        [Parameter(VariableType.Input, typeof(Collision), Name = @"Collision")]
        public Variable CollisionIn;

        [Parameter(VariableType.Output, typeof(GameObject), Name = @"gameObject")]
        public Variable gameobjectOut;

        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public CollisiongameObjectGet()
             : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Each call fires one of these two triggers.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Controls whether the collision is null or not 
            bool pointerisnull = true;
            // The as cast returns null for an unset input or a value that is not a Collision.
            var optr = CollisionIn.Value as Collision;
            // pointerisnull stays true, so the else-if holds for every non-null collision, and
            // each call takes exactly one branch.
            bool depthptr = optr != null;

            if (!depthptr)
            {
                errorMessage.Value = "Collision is NULL";
                ActivateTrigger("Error");
            }
            else if (depthptr == pointerisnull)
            {

                // This is the object of the collider that was hit, and it is written before the
                // trigger fires so that downstream blocks can read it.
                gameobjectOut.Value = optr.gameObject;
                ActivateTrigger();
             

            }
        }
    }
}
