/*
 * Sets Unity's global GUI.color tint from the color input, then continues along the argument-free
 * trigger and the custom triggers. The tint stays in effect for every GUI control drawn afterwards
 * until something assigns GUI.color again, so downstream drawing blocks inherit it.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// public static Color GUI.color
    /// </summary>
    [VisualLogicBlockDescription("Sets color (Color) property of GUI")]
    [VisualLogicBlock("color", "UnityEngine/GUI", ParentName = "GUI Set")]
    public class GUIcolorSet : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(Color), Name = "color")]
        public Variable color;



        // Constructor
        public GUIcolorSet()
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
            GUI.color = (Color)color.Value;

            // Both trigger calls come after the assignment, so anything they draw already uses the
            // new tint.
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
