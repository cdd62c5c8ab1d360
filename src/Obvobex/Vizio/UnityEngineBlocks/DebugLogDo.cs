/*
 * Wraps Debug.Log as a visual logic block. In logs the message input and passes the same object
 * through. It then fires the default trigger and the custom triggers, in that order, and no error
 * path exists.
 */
using System;
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescription(@"Debug.Log()

Input parameters:
 - message (Object)

Output parameters:
 - message (System.Object)
")]
    [VisualLogicBlock("Log", "UnityEngine/Debug", ParentName = "Debug Do")]
    public class DebugLogDo : LogicBlock
    {
        /// <summary>
        /// Any object can be logged, and its string form is what appears in the console.
        /// </summary>
        [Parameter(VariableType.Input, typeof(System.Object), Name = @"message")]
        public Variable messageIn;

       
      
        [Parameter(VariableType.Output, typeof(System.Object), Name = @"message")]
        public Variable messageOut;


        public DebugLogDo()
            : base()
        {
        }

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The raw value is passed with no cast, so any type, including null, reaches
            // Debug.Log.
            Debug.Log(messageIn.Value);
            // The identical object is echoed, not its string form.
            messageOut.Value = messageIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
            
           
        }

        /// <summary>
        /// Returning true enables the custom triggers that In fires after Exit.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

    }
}
