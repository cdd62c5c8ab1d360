/*
 * Reads ContactPoint.point as a visual logic block. ContactPoint is a struct, so In unboxes it,
 * outputs the world-space contact position and fires the default trigger followed by the custom
 * triggers. No Error trigger is registered.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock(@"point", @"UnityEngine/ContactPoint", ParentName = @"ContactPoint Get")]
    [VisualLogicBlockDescription(@"Return point (Vector3) property of ContactPoint")]
    public class ContactPointpointGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(ContactPoint), Name = @"ContactPoint")]
        public Variable ContactPointIn;

        [Parameter(VariableType.Output, typeof(Vector3), Name = @"point")]
        public Variable pointOut;

      

        public ContactPointpointGet()
             : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Only Exit is registered, so a bad input has no error route.
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
             // Unboxing throws NullReferenceException for an unset input and InvalidCastException
             // for any other type, and either exception propagates out of In.
             var optr = (ContactPoint)ContactPointIn.Value;
             pointOut.Value = optr.point;
             ActivateTrigger();
             // The custom triggers run after the default trigger, in that order.
             ActivateCustomTriggers();
        }

        /// <summary>
        /// Returning true marks this block as one that uses custom triggers, matching the
        /// ActivateCustomTriggers call in In.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

    }
}
