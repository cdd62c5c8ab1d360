/*
 * Wraps StaticBatchingUtility.Combine as a flow block. Entering In hands the root object to
 * Combine, which batches the static children under it. The same root is then copied to the output
 * so later blocks can keep working with it, and the block's triggers fire last.
 */
using Obvobex.Vizio.Runtime;
using Obvobex;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    /// <summary>
    /// StaticBatchingUtility.Combine()
    /// 
    /// Input parameters:
    ///  - staticBatchRoot (GameObject)
    /// 
    /// Output parameters:
    ///  - staticBatchRoot (GameObject)
    /// </summary>
    [VisualLogicBlock("Combine", "UnityEngine/StaticBatchingUtility", ParentName="StaticBatchingUtility Do")]
    [VisualLogicBlockDescription("StaticBatchingUtility.Combine()\r\n\r\nInput parameters:\r\n" +
            " - staticBatchRoot (GameObject)\r\n\r\nOutput parameters:\r\n" +
            " - staticBatchRoot (GameObject)\r\n")]
    public class StaticBatchingUtilityCombineDo : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(GameObject), Name="staticBatchRoot")]
        public Variable staticBatchRootIn;

        [Parameter(VariableType.Output, typeof(GameObject), Name="staticBatchRoot")]
        public Variable staticBatchRootOut;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // The input is cast directly, with no null test and no Error trigger, so whatever the
            // input holds goes straight to Combine.
            StaticBatchingUtility.Combine((GameObject) staticBatchRootIn.Value);

            // The output is written before the triggers fire, so blocks run by those triggers
            // already see the root.
            staticBatchRootOut.Value = staticBatchRootIn.Value;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
