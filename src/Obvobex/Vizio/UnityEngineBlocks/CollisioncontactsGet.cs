/*
 * Reads Collision.contacts as a visual logic block. In takes a collision, outputs its array of
 * contact points and fires the default trigger. A missing collision writes a message and fires
 * Error instead.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock(@"contacts", @"UnityEngine/Collision", ParentName = @"Collision Get")]
    [VisualLogicBlockDescription(@"Return contacts (ContactPoint[]) property of Collision")]
    public class CollisioncontactsGet : LogicBlock
    {
        /// <summary>
        /// Collision data, typically taken from a collision callback.
        /// </summary>
        [Parameter(VariableType.Input, typeof(Collision), Name = @"Collision")]
        public Variable CollisionIn;

        [Parameter(VariableType.Output, typeof(ContactPoint[]), Name = @"contacts")]
        public Variable contactsOut;

        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public CollisioncontactsGet()
             : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // One of these triggers fires per call to In.
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Controls whether the collision is null or not 
            bool pointerisnull = true;
            // Collision is a plain class, so the as cast yields null both for an unset input and
            // for a value of another type.
            var optr = CollisionIn.Value as Collision;
            // Because pointerisnull is always true, the else-if matches whenever depthptr is true,
            // which splits every call into exactly one of the two branches.
            bool depthptr = optr != null;

            if (!depthptr)
            {
                errorMessage.Value = "Collision is NULL";
                ActivateTrigger("Error");
            }
            else if (depthptr == pointerisnull)
            {

                // Reading contacts builds an array of the contact points. Each element can be
                // passed to the ContactPoint point getter.
                contactsOut.Value = optr.contacts;
                ActivateTrigger();
             

            }
        }
    }
}
