/*
 * Draws a GUILayout toggle that shows valueIn as its current state, with the given label and
 * layout options, and stores the state the toggle reports on result. It then branches on that
 * state. GUILayout.Toggle returns the flipped value on the pass where the user clicks it and the
 * passed-in value otherwise. The block keeps no state itself, so result has to reach valueIn on
 * later passes for a change to persist.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// static bool GUILayout.Toggle(Boolean value, String text, params GUILayoutOption[] options)
    /// 
    /// Input parameters:
    ///  - value (Boolean)
    ///  - text (String)
    ///  - options (GUILayoutOption[])
    /// 
    /// Output parameters:
    ///  - value (Boolean)
    ///  - text (String)
    ///  - options (GUILayoutOption[])
    ///  - result (Boolean)
    /// </summary>
    [VisualLogicBlockDescription(@"GUILayout.Toggle()

Input parameters:
 - value (Boolean)
 - text (String)
 - options (GUILayoutOption[])

Output parameters:
 - value (Boolean)
 - text (String)
 - options (GUILayoutOption[])
 - result (Boolean)
")]
    [VisualLogicBlock("Toggle", "UnityEngine/GUILayout", ParentName = "GUILayout Do")]
    public class GUILayoutToggleDo1 : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(Boolean), Name = "value")]
        public Variable valueIn;
        [Parameter(VariableType.Output, typeof(Boolean), Name = "value")]
        public Variable valueOut;
        [Parameter(VariableType.Input, typeof(String), Name = "text")]
        public Variable textIn;
        [Parameter(VariableType.Output, typeof(String), Name = "text")]
        public Variable textOut;
        [Parameter(VariableType.Input, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsIn;
        [Parameter(VariableType.Output, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsOut;
        [Parameter(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;



        // Constructor
        public GUILayoutToggleDo1()
        {
        }

        public override void OnInitializeDefaultData()
        {
            // Triggers
            RegisterOutputTrigger("TRUE");
            RegisterOutputTrigger("FALSE");

        }

        #region VisualScript handling



        // Trigger In
        [EntryTrigger]
        public void In()
        {
            // Execute your code here
            result.Value = GUILayout.Toggle((Boolean)valueIn.Value, (String)textIn.Value, (GUILayoutOption[])optionsIn.Value);
            // valueOut echoes the state that was passed in, not the new one. Compare it with
            // result to detect a click on this pass: for example, valueOut false with result true
            // means the user has just switched the toggle on.
            valueOut.Value = valueIn.Value;
            textOut.Value = textIn.Value;
            optionsOut.Value = optionsIn.Value;
            // The branch depends on the toggle's state, not on whether it was clicked. A toggle
            // that stays on takes the argument-free ActivateTrigger path on every pass.
            if ((Boolean)result.Value)
            {
                ActivateTrigger();
            }
            else
            {
                ActivateTrigger("FALSE");
            }

        }
        #endregion

    }
}
