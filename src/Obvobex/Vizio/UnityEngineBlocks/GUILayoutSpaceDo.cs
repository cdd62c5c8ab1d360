using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// static void GUILayout.Space(float pixels)
    /// 
    /// Input parameters:
    ///  - pixels (Single)
    /// 
    /// Output parameters:
    ///  - pixels (Single)
    /// </summary>
    [VisualLogicBlockDescription(@"GUILayout.Space()

Input parameters:
 - pixels (Single)

Output parameters:
 - pixels (Single)
")]
    [VisualLogicBlock("Space", "UnityEngine/GUILayout", ParentName = "GUILayout Do")]
    public class GUILayoutSpaceDo : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(float), Name = "pixels")]
        public Variable pixelsIn;
        [Parameter(VariableType.Output, typeof(float), Name = "pixels")]
        public Variable pixelsOut;



        // Constructor
        public GUILayoutSpaceDo()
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
            GUILayout.Space((float)pixelsIn.Value);
            pixelsOut.Value = pixelsIn.Value;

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
