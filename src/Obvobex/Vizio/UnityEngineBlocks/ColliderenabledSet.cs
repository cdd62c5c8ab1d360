/*
 * Sets Collider.enabled from a boolean input and hands the same collider on for chaining. A
 * missing collider writes a message and fires Error. Otherwise the property is changed and the
 * default trigger fires.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock(@"enabled", @"UnityEngine/Collider", ParentName = @"Collider Set")]
    [VisualLogicBlockDescription(@"Sets enabled (Boolean) property of Collider")]
    public class ColliderenabledSet : LogicBlock
    {
        /// <summary>
        /// Collider whose enabled flag is written. The same reference is emitted on ColliderOut.
        /// </summary>
        [Parameter(VariableType.Input, typeof(Collider), Name = @"Collider")]
        public Variable ColliderIn;

        [Parameter(VariableType.Input, typeof(bool), Name = @"enabled")]
        public Variable enabledIn;

        [Parameter(VariableType.Output, typeof(Collider), Name = @"Collider")]
        public Variable ColliderOut;

        [Parameter(VariableType.Output, typeof(string), Name = @"Error Message")]
        public Variable errorMessage;

        public ColliderenabledSet()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
            RegisterOutputTrigger("Error");
        }

        [EntryTrigger]
        public void In()
        {
            // Controls whether the object is null or not
            bool pointerisnull = true;
            // The as cast yields null for an unset input, a non-Collider value or a destroyed
            // collider.
            var optr = ColliderIn.Value as Collider;
            // pointerisnull is always true, so the second branch runs exactly when depthptr is
            // true. Each call therefore takes one of the two branches.
            bool depthptr = optr != null;
            if (!depthptr)
            {
                errorMessage.Value = "Collider is NULL";
                ActivateTrigger("Error");
            }
            else if (depthptr == pointerisnull)
            {
                 // The unboxing cast throws if enabled is unset. A disabled collider takes no part
                 // in collisions or triggers until it is enabled again.
                 optr.enabled = (bool)enabledIn.Value;
                 // The collider is output only on success, after the property change.
                 ColliderOut.Value =optr;
                 ActivateTrigger();
            }
        }
    }
}
