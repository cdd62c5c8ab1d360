/*
 * Turns on an FSM state with the handler's GameObject as setter, either at once or at the end of
 * the frame through the handler.
 */
using Obvobex.AGUI.Action;
using Obvobex.AGUI.Attributes;
using Obvobex.AGUI.FSM;

/// <summary>
/// Changes state Obvobex FSM system.
/// </summary>
[Group("FSM")]
public class ObvobexGuiActionSetFSMState : ObvobexGUIActionBase
{
    public FSMStates state;
    public bool waitForEndOfFrame;

    public override void DoAction (params object[] data)
    {
        if (FSMCore.GetStateCondition(state))
            return;

        if (waitForEndOfFrame)
            handler.StartCoroutineFromActionWaitForEndOfFrame(SetState);
        else
            SetState();
    }

    void SetState()
    {
        FSMCore.SetStateOn(state, handler.gameObject);
    }
}
