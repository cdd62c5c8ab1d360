// Issue 4: ACCESS event handlers fire their actions, the actions do their effect, the executors run
// their tables. Scenes are built as the editor leaves them: each action's protected handler and the
// handler's actions list are set, then the object is activated.
using System.Collections.Generic;
using System.Reflection;
using ACCESS.Action;
using ACCESS.FSM;
using ACCESS.Message;
using UnityEngine;
using Xunit;

public class AccessHandlerTests : PlayerTest
{
    static readonly FieldInfo HandlerField = typeof(AccessActionBase).GetField("handler", BindingFlags.NonPublic | BindingFlags.Instance);

    protected readonly List<string> log = new List<string>();

    public AccessHandlerTests()
    {
        Obvobex.AGUI.Message.Manager.ClearListeners(); // clears both buses
        FSMCore.IsActive(FSMStates.NONE);
        FSMCore.ClearAllStates();
        AccessEventHandler.TimeScale = 1f;
    }

    protected static GameObject Inactive(string name, params System.Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (System.Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// Adds an action to the handler's object, wired to the handler as the editor leaves it.
    protected static T Act<T>(AccessEventHandler handler) where T : AccessActionBase
    {
        T action = handler.gameObject.AddComponent<T>();
        HandlerField.SetValue(action, handler);
        handler.actions.Add(action);
        return action;
    }

    /// An action that sends an ACCESS message; Listen records the messages that arrive.
    protected static AccessActionSendMessage Send(AccessEventHandler handler, MessageName message, params FSMStates[] onlyIn)
    {
        var send = Act<AccessActionSendMessage>(handler);
        send.message = message;
        send.fsmStates = onlyIn;
        return send;
    }

    protected void Listen(params MessageName[] names)
    {
        foreach (MessageName n in names)
        {
            string s = n.ToString();
            Manager.MessageRegister(this, s, () => log.Add(s));
        }
    }

    protected static Camera GuiCamera()
    {
        var go = new GameObject("GuiCamera");
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<AccessGuiCamera>();
        return cam;
    }

    static void Click(float x, float y)
    {
        Player.SetMouse(x, y, 0);
        Player.Step();
        Player.SetMouse(x, y);
        Player.Step();
    }

    [Fact]
    public void PointerHandlersRunTheirActionsInOrderOnTheObjectOnly()
    {
        GuiCamera();
        GameObject button = Inactive("Button");
        button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        button.AddComponent<AccessBase>();
        var press = button.AddComponent<AccessOnPress>();
        var click = button.AddComponent<AccessOnClick>();
        var release = button.AddComponent<AccessOnRelease>();
        var drag = button.AddComponent<AccessOnMouseDrag>();
        Send(press, MessageName.Click_Play);
        Send(click, MessageName.Click_Return);
        Send(click, MessageName.Click_Chat, FSMStates.AIM_ON);        // skipped: AIM_ON is not active
        Send(click, MessageName.Click_Credits);
        Act<AccessActionChainInterruptor>(click).interruptIfStateOn = new[] { FSMStates.AIM_OFF };
        Send(click, MessageName.Click_Settings);                       // after the interruptor: never runs
        Send(release, MessageName.Click_NextLevel);
        Send(drag, MessageName.Click_HelpButton);
        button.SetActive(true);
        FSMCore.SetStateActive(FSMStates.AIM_OFF, this);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits,
            MessageName.Click_Settings, MessageName.Click_NextLevel, MessageName.Click_HelpButton);

        Click(600, 400);
        Assert.Equal(new[] { "Click_Play", "Click_Return", "Click_Credits", "Click_NextLevel" }, log);

        log.Clear();
        Click(100, 100);
        Assert.Empty(log);

        Player.SetMouse(600, 400, 0);
        Player.Step();
        Player.SetMouse(630, 400, 0);
        Player.Step();
        Assert.Equal(new[] { "Click_Play", "Click_HelpButton" }, log);
        Assert.True(FSMCore.IsActive(FSMStates.Mouse_Mobile_OnDragEnable));
    }
}
