/*
 * Assigns the enabled input to Unity's global GUI.enabled flag, then fires the argument-free
 * trigger and the custom triggers. While the flag is false, GUI controls drawn afterwards appear
 * disabled and ignore input, until the flag is set back to true.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public static bool GUI.enabled
    /// </summary>
    [VisualLogicBlockDescription("Sets enabled (Boolean) property of GUI")]
    [VisualLogicBlock("enabled", "UnityEngine/GUI", ParentName = "GUI Set")]
    public class GUIenabledSet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(Boolean), Name = "enabled")]
        public Variable enabled;



        // Constructor
        public GUIenabledSet()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Triggers
            RegisterOutputTrigger("Exit");

        }

        #region VisualScript handling



        // Trigger In
        [EntryTrigger]
        public void In()
        {
            // Execute your code here
            GUI.enabled = (Boolean)enabled.Value;

            // A null enabled value fails the Boolean unbox with NullReferenceException. In that
            // case the flag is left unchanged and no trigger fires.
            ActivateTrigger();
            ActivateCustomTriggers();
        }
        // Are any other triggers left inheritable?
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        #endregion

    }
}
