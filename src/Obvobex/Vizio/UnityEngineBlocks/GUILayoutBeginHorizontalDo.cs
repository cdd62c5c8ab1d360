/*
 * Opens a GUILayout horizontal group and runs the downstream triggers while the group is open. It
 * closes the group with EndHorizontal before returning, so controls drawn by those triggers are
 * laid out side by side. The StackOff and StackOn calls bracket the whole nested run, one before
 * the group opens and one after it closes.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// static void GUILayout.BeginHorizontal(params GUILayoutOption[] options)
    /// 
    /// Input parameters:
    ///  - options (GUILayoutOption[])
    /// 
    /// Output parameters:
    ///  - options (GUILayoutOption[])
    /// </summary>
    [VisualLogicBlockDescription(@"GUILayout.BeginHorizontal()

Input parameters:
 - options (GUILayoutOption[])

Output parameters:
 - options (GUILayoutOption[])
")]
    [VisualLogicBlock("BeginHorizontal", "UnityEngine/GUILayout", ParentName = "GUILayout Do")]
    public class GUILayoutBeginHorizontalDo : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsIn;
        [Parameter(VariableType.Output, typeof(GUILayoutOption[]), Name = "options")]
        public Variable optionsOut;



        // Constructor
        public GUILayoutBeginHorizontalDo()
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
            StackOff();
            // Execute your code here
            GUILayout.BeginHorizontal((GUILayoutOption[])optionsIn.Value);
            optionsOut.Value = optionsIn.Value;

            // Both trigger calls must stay between BeginHorizontal and EndHorizontal. Whatever
            // they draw belongs to the row only while it is open, and Unity's layout requires each
            // Begin to be matched by an End in the same GUI pass.
            ActivateTrigger();
            ActivateCustomTriggers();
            GUILayout.EndHorizontal();
            StackOn();
        }
        // Are any other triggers left inheritable?
        public override bool GetUseCustomTriggers()
        {
            return true;
        }
        #endregion

    }
}
