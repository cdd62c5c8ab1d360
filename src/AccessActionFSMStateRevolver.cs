/*
 * Activates the state at the current index on each trigger and moves to the next, wrapping after
 * the last. A state that is already active is only skipped: with A, B, C and B active, triggers
 * activate A, skip B, then activate C.
 */
using ACCESS.FSM;

/// <summary>
/// Very simple state revolver.
/// Change your state each time the action occurs.
/// </summary>
[ACCESS.Attributes.Group("FSM")]
public class AccessActionFSMStateRevolver : ACCESS.Action.AccessActionBase
{
    public FSMStates[] states;

    int _lastIndex = 0;

    public override void DoAction(params object[] data)
    {
        if (FSMCore.IsActive(states[_lastIndex]))
        {
            ++_lastIndex;
            if (_lastIndex == states.Length)
                _lastIndex = 0;
            return;
        }

        FSMCore.SetStateActive(states[_lastIndex++], handler.gameObject);
        if (_lastIndex == states.Length)
            _lastIndex = 0;
    }
}
