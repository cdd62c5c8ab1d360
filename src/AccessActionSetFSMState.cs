/*
 * Activates an FSM state, plus any additional states, on this action's GameObject. This happens
 * either at once or at the end of the frame through the handler.
 */
using ACCESS.FSM;

/// <summary>
/// Changes state ACCESS FSM system.
/// </summary>
[ACCESS.Attributes.Group("FSM")]
public class AccessActionSetFSMState : ACCESS.Action.AccessActionBase
{
    public FSMStates state;
    public FSMStates[] additionalStates;
    public bool waitForEndOfFrame;

    public override void DoAction (params object[] data)
    {
        // If the main state is already active, the additional states are not set either.
        if (FSMCore.IsActive(state))
            return;

        if (waitForEndOfFrame)
            handler.StartCoroutineFromActionWaitForEndOfFrame(SetState);
        else
            SetState();
    }

    void SetState()
    {
        FSMCore.SetStateActive(state, gameObject);

        if (additionalStates != null)
        {
            for (int i = additionalStates.Length, cnt = 0; cnt < i; cnt++)
                FSMCore.SetActive(additionalStates[cnt], gameObject);
        }
    }
}
