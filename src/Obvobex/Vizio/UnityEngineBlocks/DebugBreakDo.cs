/*
 * Wraps Debug.Break as a visual logic block. In pauses the editor and then fires the default
 * trigger and the custom triggers, in that order.
 */
using Obvobex.Vizio.Runtime;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlockDescription(@"Debug.Break()

")]
    [VisualLogicBlock("Break", "UnityEngine/Debug", ParentName = "Debug Do")]
    public class DebugBreakDo : LogicBlock
    {

        public DebugBreakDo()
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
        // The editor pause takes effect after the current frame, so the triggers below still run
        // first.
        Debug.Break();
        ActivateTrigger();
        ActivateCustomTriggers();


        }

        /// <summary>
        /// Opts the block into custom triggers so that ActivateCustomTriggers in In has a purpose.
        /// </summary>
        public override bool GetUseCustomTriggers()
        {
            return true;
        }

    }
}
