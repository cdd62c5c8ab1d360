/*
 * Draws a GUILayout button with the given text, style and layout options and stores on result
 * whether it was clicked. It echoes the three inputs to their outputs, then picks the outgoing
 * path from the click state: the argument-free ActivateTrigger call when result is true, and FALSE
 * otherwise. GUILayout.Button returns true only on the GUI pass that handles the click, so on most
 * passes the FALSE branch runs.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// static bool GUILayout.Button(String text, GUIStyle style, params GUILayoutOption[] options)
    /// 
    /// Input parameters:
    ///  - text (String)
    ///  - style (GUIStyle)
    ///  - options (GUILayoutOption[])
    /// 
    /// Output parameters:
    ///  - text (String)
    ///  - style (GUIStyle)
    ///  - options (GUILayoutOption[])
    ///  - result (Boolean)
    /// </summary>
    [VisualLogicBlockDescription(@"GUILayout.Button()

Input parameters:
 - text (String)
 - style (GUIStyle)
 - options (GUILayoutOption[])

Output parameters:
 - text (String)
 - style (GUIStyle)
 - options (GUILayoutOption[])
 - result (Boolean)
")]
    [VisualLogicBlock("Button", "UnityEngine/GUILayout", ParentName = "GUILayout Do")]
    public class GUILayoutButtonDo4 : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(String), Name = "text")]
        public Variable textIn;
        [Parameter(VariableType.Output, typeof(String), Name = "text")]
        public Variable textOut;
        [Parameter(VariableType.Input, typeof(GUIStyle), Name = "style")]
        public Variable styleIn;
        [Parameter(VariableType.Output, typeof(GUIStyle), Name = "style")]
        public Variable styleOut;
        [Parameter(VariableType.Input, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsIn;
        [Parameter(VariableType.Output, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsOut;
        /// <summary>
        /// Holds the boxed bool returned by GUILayout.Button. In reads it back straight away to
        /// choose the trigger.
        /// </summary>
        [Parameter(VariableType.Output, typeof(Boolean), Name = "result")]
        public Variable result;



        // Constructor
        public GUILayoutButtonDo4()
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
            result.Value = GUILayout.Button((String)textIn.Value, (GUIStyle)styleIn.Value, (GUILayoutOption[])optionsIn.Value);
            textOut.Value = textIn.Value;
            styleOut.Value = styleIn.Value;
            optionsOut.Value = optionsIn.Value;
            // Unboxing result here cannot fail, because it was just assigned a bool. The inputs
            // are cast without a guard, though: a non-string text or a wrongly typed style or
            // options value throws before result or any output is written.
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
