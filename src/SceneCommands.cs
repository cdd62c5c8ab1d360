/*
 * Commands that SceneManager.LoadScreen runs once the next screen has loaded, each after its delay:
 * set an FSM state, or call a message.
 */
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;

public abstract class baseCommand
{
    public float delay;

    public abstract void Execute(object invoker);
}

public class MsgSetStateCmd : baseCommand
{
    readonly ACCESS.FSM.FSMStates state;

    public MsgSetStateCmd(ACCESS.FSM.FSMStates state) : this(0, state) { }

    public MsgSetStateCmd(float delay, ACCESS.FSM.FSMStates state)
    {
        this.delay = delay;
        this.state = state;
    }

    public override void Execute(object invoker)
    {
        FSMCore.SetStateOn((FSMStates)state, invoker);
    }
}

public class MsgCallCmd : baseCommand
{
    readonly ACCESS.Message.MessageName message;

    public MsgCallCmd(float delay, ACCESS.Message.MessageName message)
    {
        this.delay = delay;
        this.message = message;
    }

    public override void Execute(object invoker)
    {
        Manager.MessageCall(invoker, ((Name)message).ConvertToString());
    }
}
