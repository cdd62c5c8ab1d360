/*
 * Reads the phase of a Touch value passed in on entry, writes it to the phase output, then fires
 * the block's triggers.
 */
using Obvobex.Vizio.Runtime;
using Obvobex;
using UnityEngine;

namespace Obvobex.Vizio.UnityEngineBlocks
{
    [VisualLogicBlock("phase", "UnityEngine/Touch", ParentName="Touch Get")]
    [VisualLogicBlockDescription("Return phase (TouchPhase) property of Touch")]
    public class TouchphaseGet : LogicBlock
    {
        [Parameter(VariableType.Input, typeof(UnityEngine.Touch), Name="Touch")]
        public Variable TouchIn;

        [Parameter(VariableType.Output, typeof(TouchPhase), Name="phase")]
        public Variable phaseOut;

        public override void OnInitializeDefaultData()
        {
            RegisterOutputTrigger("Exit");
        }

        [EntryTrigger]
        public void In()
        {
            // Touch is a struct, so the cast copies the value and there is neither a null test nor
            // an Error path; the input must hold a Touch.
            UnityEngine.Touch Touch_ = (UnityEngine.Touch) TouchIn.Value;

            phaseOut.Value = Touch_.phase;
            ActivateTrigger();
            ActivateCustomTriggers();
        }

        public override bool GetUseCustomTriggers()
        {
            return true;
        }
    }
}
