using System;
using UnityEngine;
using Obvobex.Vizio.Runtime;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// static float Input.GetAxis (string axisName);
    /// 
    /// Input parameters:
    ///  - axisName (String)
    /// 
    /// Output parameters:
    ///  - axisName (String)
    ///  - result (Single)
    /// </summary>
    [VisualLogicBlockDescription(@"Input.GetAxis()

Input parameters:
 - axisName (String)

Output parameters:
 - axisName (String)
 - result (Single)
")]
    [VisualLogicBlock("GetAxis", "UnityEngine/Input", ParentName = "Input Do")]
    public class InputGetAxisDo : LogicBlock
    {
        // Parameters
        [Parameter(VariableType.Input, typeof(String), Name = "axisName")]
        public Variable axisNameIn;
        [Parameter(VariableType.Output, typeof(String), Name = "axisName")]
        public Variable axisNameOut;
        [Parameter(VariableType.Output, typeof(float), Name = "result")]
        public Variable result;



        // Constructor
        public InputGetAxisDo()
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
            result.Value = Input.GetAxis((String)axisNameIn.Value);
            axisNameOut.Value = axisNameIn.Value;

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
