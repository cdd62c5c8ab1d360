/*
 * Draws a label with Unity's immediate-mode GUI.Label at the given rectangle and copies position
 * and text through to the outputs. It then fires the argument-free trigger followed by the custom
 * triggers. GUI drawing calls only take effect during an OnGUI pass, so the graph has to reach In
 * from there.
 */
using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// void GUI.Label(Rect position, String text)
    /// 
    /// Input parameters:
    ///  - position (Rect)
    ///  - text (String)
    /// 
    /// Output parameters:
    ///  - position (Rect)
    ///  - text (String)
    /// </summary>
    [VisualLogicBlockDescription(@"GUI.Label()

Input parameters:
 - position (Rect)
 - text (String)

Output parameters:
 - position (Rect)
 - text (String)
")]
    [VisualLogicBlock("Label", "UnityEngine/GUI", ParentName = "GUI Do")]
    public class GUILabelDo : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(Rect), Name = "position")]
        public Variable positionIn;
        [Parameter(VariableType.Output, typeof(Rect), Name = "position")]
        public Variable positionOut;
        [Parameter(VariableType.Input, typeof(String), Name = "text")]
        public Variable textIn;
        [Parameter(VariableType.Output, typeof(String), Name = "text")]
        public Variable textOut;



        // Constructor
        public GUILabelDo()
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
            GUI.Label((Rect)positionIn.Value, (String)textIn.Value);
            // There is no try/catch. Unboxing a null position throws NullReferenceException and a
            // wrongly typed boxed value throws InvalidCastException, which leaves both outputs
            // unwritten and skips every trigger.
            positionOut.Value = positionIn.Value;
            textOut.Value = textIn.Value;

            ActivateTrigger();
            ActivateCustomTriggers();
        }
        // Are any other triggers left inheritable?
        public override bool GetUseCustomTriggers()
        {
            // Works together with the ActivateCustomTriggers call in In: returning true opts this
            // block into custom triggers.
            return true;
        }
        #endregion

    }
}
