/*
 * Watches one FSM state on this object and branches on its changes. The callback is registered in
 * Start with the chosen state and removed on destroy. Each change fires ENABLED when the state
 * turns on and DISABLED when it turns off.
 */
using UnityEngine;
using Obvobex.Vizio.Runtime;
using Obvobex.AGUI.FSM;

namespace Obvobex.Vizio.Runtime.Blocks
{
    [VisualLogicBlock("FSM CHANGED", Category = "UII/FSM", ParentName = "OnFSM")]
    public class UIIOnFSMChanged : LogicBlock
    {
        [Parameter(VariableType.InControl, typeof(FSMStates), Name = "State")]
        public Variable state;

        [MonoBehaviourEvent(MonoBehaviourEventType.Start)]
        void Start(params object[] data)
        {
            // The state input is read once here, so changing it later does not change which state
            // is watched.
            Obvobex.AGUI.FSM.FSMCore.RegisterForStateChange(Component.gameObject, OnStateChanged, new FSMStates[] { (FSMStates)state.Value});
        }
        [MonoBehaviourEvent(MonoBehaviourEventType.OnDestroy)]
        void Unregister(params object[] data)
        {
            Obvobex.AGUI.FSM.FSMCore.UnRegisterForStateChange(Component.gameObject, OnStateChanged, new FSMStates[] { (FSMStates)state.Value });
        }
        private void OnStateChanged(bool stateOn)
        {
            if (stateOn) { ActivateTrigger(0); }
            else { ActivateTrigger(1); }
        }
        public override void OnInitializeDefaultData()
        {

            RegisterOutputTrigger("ENABLED");
            RegisterOutputTrigger("DISABLED");
        }
    }
}
