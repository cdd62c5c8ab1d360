/*
 * Turns on the state at the current index on each trigger and moves to the next, wrapping after
 * the last. A state that is already on is only skipped: with A, B, C and B on, triggers turn on A,
 * skip B, then turn on C.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

/// <summary>
/// Very simple state revolver.
/// Change your state each time the action occurs.
/// </summary>
[Group("FSM")]
public class ObvobexGuiActionFSMStateRevolver : ObvobexGUIActionBase
{
    public FSMStates[] states;

    int _lastIndex = 0;

    public override void DoAction(params object[] data)
    {
        if (FSMCore.GetStateCondition(states[_lastIndex]))
        {
            ++_lastIndex;
            if (_lastIndex == states.Length)
                _lastIndex = 0;
            return;
        }

        FSMCore.SetStateOn(states[_lastIndex++], handler.gameObject);
        if (_lastIndex == states.Length)
            _lastIndex = 0;
    }
}
