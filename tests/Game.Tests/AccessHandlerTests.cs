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

    [Fact]
    public void KeyTriggerAndVisibilityHandlersRunTheirActions()
    {
        GuiCamera();
        GameObject keys = Inactive("Keys");
        var down = keys.AddComponent<AccessOnInputGetKeyDown>();
        down.key = KeyCode.Space;
        var up = keys.AddComponent<AccessOnInputGetKeyUp>();
        up.key = KeyCode.A;
        up.alternativeKeys = new[] { KeyCode.Space };
        var held = keys.AddComponent<AccessOnInputGetKey>();
        held.key = KeyCode.Space;
        Send(down, MessageName.Click_Play);
        Send(up, MessageName.Click_Return);
        Send(held, MessageName.Click_Chat);

        GameObject gate = Inactive("Gate");
        gate.transform.position = new Vector3(0, 300, 0);
        gate.AddComponent<BoxCollider>().isTrigger = true;
        Send(gate.AddComponent<AccessOnTriggerEnter>(), MessageName.Click_Settings).waitBeforeAction = 0.1f;

        GameObject sprite = Inactive("Sprite");
        sprite.AddComponent<MeshRenderer>();
        Send(sprite.AddComponent<AccessOnBecameVisible>(), MessageName.Click_NextLevel);
        Send(sprite.AddComponent<AccessOnBecameInvisible>(), MessageName.Click_HelpButton);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Settings,
            MessageName.Click_NextLevel, MessageName.Click_HelpButton);
        keys.SetActive(true);
        gate.SetActive(true);
        sprite.SetActive(true);

        Player.SetKeys(KeyCode.Space);
        Player.Step(2);
        Player.SetKeys();
        Player.Step();
        Assert.Equal(new[] { "Click_Play", "Click_Chat", "Click_NextLevel", "Click_Chat", "Click_Return" }, log);

        log.Clear();
        sprite.transform.position = new Vector3(5000, 0, 0);
        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0, 300, 0);
        ball.AddComponent<BoxCollider>();
        ball.AddComponent<Rigidbody>().useGravity = false;
        Player.Step();
        Assert.Equal(new[] { "Click_HelpButton" }, log); // the trigger's action waits its waitBeforeAction
        Run(0.12f);
        Assert.Equal(new[] { "Click_HelpButton", "Click_Settings" }, log);
    }

    [Fact]
    public void EnableDisablePlatformAndLanguageHandlersRunTheirActions()
    {
        GameObject panel = Inactive("Panel");
        Send(panel.AddComponent<AccessOnEnabled>(), MessageName.Click_Play);
        Send(panel.AddComponent<AccessOnDisabled>(), MessageName.Click_Return);
        var platform = panel.AddComponent<AccessIfPlatformIsHandler>();
        platform.platform = RuntimePlatform.Android;
        platform.morePlatforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.WindowsPlayer };
        Send(platform, MessageName.Click_Chat);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits);

        panel.SetActive(true);
        Player.Step();
        panel.SetActive(false);
        Assert.Equal(new[] { "Click_Play", "Click_Chat", "Click_Return" }, log);

        // Once the listeners are cleared (a scene change), disabling no longer counts.
        Manager.ClearListeners();
        log.Clear();
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits);
        panel.SetActive(true);
        panel.SetActive(false);
        Assert.Equal(new[] { "Click_Play", "Click_Chat" }, log);

        log.Clear();
        Player.SetPlatform(RuntimePlatform.WindowsPlayer, SystemLanguage.Russian);
        GameObject lang = Inactive("Lang");
        Send(lang.AddComponent<AccessOnLocalization>(), MessageName.Click_Credits);
        lang.SetActive(true);
        Assert.True(FSMCore.IsActive(FSMStates.Language_Russian));
        Assert.Equal(new[] { "Click_Credits" }, log);
    }

    [Fact]
    public void FsmMessageScreenAnimationAndTimerHandlersRunTheirActions()
    {
        GameObject go = Inactive("Listener");
        var on = go.AddComponent<AccessOnFsmStateEnabled>();
        var off = go.AddComponent<AccessOnFsmStateDisabled>();
        on.usingFsm = off.usingFsm = true;
        on.fsmStates = off.fsmStates = new[] { FSMStates.SOUND_ON };
        Send(on, MessageName.Click_Play);
        Send(off, MessageName.Click_Return);
        var receive = go.AddComponent<AccessOnReceiveMessage>();
        receive.messageName = MessageName.Click_Settings;
        receive.moreMessageNames = new[] { MessageName.Click_Credits };
        Send(receive, MessageName.Click_Chat);
        Send(go.AddComponent<AccessOnScreenChanged>(), MessageName.Click_NextLevel);
        Animation anim = go.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "run", wrapMode = WrapMode.Loop };
        anim.playAutomatically = false;
        var animState = go.AddComponent<AccessOnAnimationState>();
        animState.animationClip = anim.clip;
        animState.ifStart = true;
        Send(animState, MessageName.Click_HelpButton);
        var enabled = go.AddComponent<AccessOnEnabled>();
        Act<AccessActionSetTimer>(enabled).time = 0.5f;
        Send(go.AddComponent<AccessOnTimer>(), MessageName.Click_ExitToMenu);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_NextLevel,
            MessageName.Click_HelpButton, MessageName.Click_ExitToMenu);
        go.SetActive(true);
        Player.Step();

        FSMCore.SetStateActive(FSMStates.SOUND_ON, this);
        FSMCore.SetStateActive(FSMStates.SOUND_OFF, this);
        Manager.MessageCall(this, "Click_Credits");
        Assert.Equal(new[] { "Click_Play", "Click_Return", "Click_Chat" }, log);

        log.Clear();
        Player.SetScreen(1000, 800);
        anim.Play();
        Run(0.2f);
        Assert.Equal(new[] { "Click_HelpButton", "Click_NextLevel" }, log);
        Run(0.35f);
        Assert.Equal(new[] { "Click_HelpButton", "Click_NextLevel", "Click_ExitToMenu" }, log);
    }
}
