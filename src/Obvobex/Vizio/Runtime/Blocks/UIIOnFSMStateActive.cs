/*
 * Checks on demand whether one FSM state currently holds, and fires ON (output 0) or OFF (output
 * 1).
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using Obvobex.AGUI.FSM;

namespace Obvobex.Vizio.Runtime.Blocks
{
    [VisualLogicBlock("FSM ACTIVE", Category = "UII/FSM", ParentName = "OnFSM")]
    public class UIIOnFSMStateActive : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(FSMStates), Name = "State")]
        public Variable state;

        [EntryTrigger]
        void CheckState()
        {
            // Unlike the FSM CHANGED block, this query passes no GameObject, only the state value
            // cast from the input.
            if (Obvobex.AGUI.FSM.FSMCore.GetStateCondition((FSMStates)state.Value))
            {
                ActivateTrigger(0);
            }
            else
            {
                ActivateTrigger(1);
            }
        }
        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("ON");
            RegisterOutputTrigger("OFF");
        }
    }
}
