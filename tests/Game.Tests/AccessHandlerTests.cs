// ACCESS event handlers fire their actions, the actions do their effect, the executors run
// their tables. Scenes are built as the editor leaves them: each action's protected handler and the
// handler's actions list are set, then the object is activated.
using System.Collections.Generic;
using System.Reflection;
using ACCESS.Action;
using ACCESS.FSM;
using ACCESS.Message;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds inactive objects, wires handlers and actions through the helpers below and
/// activates them. It then drives frames through Player and asserts on the message log, FSM states
/// or the changed components. The shared static state is reset in the constructor.
/// </summary>
public class AccessHandlerTests : PlayerTest
{
    /// <summary>
    /// The field is looked up by name. If it is renamed, GetField returns null and every call to
    /// Act fails with a NullReferenceException.
    /// </summary>
    static readonly FieldInfo HandlerField = typeof(AccessActionBase).GetField("handler", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// Listen's callbacks fill this with one entry per message, in arrival order, so the assertions
    /// check both which actions ran and their order.
    /// </summary>
    protected readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. It resets static
    /// state a previous test may have left: listeners, FSM states, and the GUI time scale, which
    /// the camera test sets to 0.5.
    /// </summary>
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
        // The object is deactivated before any component is added, so no component is activated
        // until the test has set its fields.
        go.SetActive(false);
        foreach (System.Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// Adds an action to the handler's object, wired to the handler as the editor leaves it.
    protected static T Act<T>(AccessEventHandler handler) where T : AccessActionBase
    {
        T action = handler.gameObject.AddComponent<T>();
        // The handler field is not public, so it is set by reflection.
        HandlerField.SetValue(action, handler);
        // List order is run order: in the first test, the click handler's messages arrive in the
        // order its actions were added.
        handler.actions.Add(action);
        return action;
    }

    /// An action that sends an ACCESS message; Listen records the messages that arrive.
    protected static AccessActionSendMessage Send(AccessEventHandler handler, MessageName message, params FSMStates[] onlyIn)
    {
        var send = Act<AccessActionSendMessage>(handler);
        send.message = message;
        // With no states given, params passes an empty array. A state given here makes the send
        // run only while that state is active, as the skipped Click_Chat in the first test shows.
        send.fsmStates = onlyIn;
        return send;
    }

    protected void Listen(params MessageName[] names)
    {
        foreach (MessageName n in names)
        {
            // Each pass has its own s, so each callback logs the name it was registered for.
            string s = n.ToString();
            Manager.MessageRegister(this, s, () => log.Add(s));
        }
    }

    protected static Camera GuiCamera()
    {
        var go = new GameObject("GuiCamera");
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        // This is half the view height in world units. On the 800-pixel-high screen one pixel is
        // one unit, so a click at (600, 400) lands on the origin inside the button's 100-unit box,
        // and (100, 100) lands far outside it.
        cam.orthographicSize = 400;
        // The camera sits 10 units behind the z = 0 plane and looks along +z, so objects at the
        // origin are in front of it.
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<AccessGuiCamera>();
        return cam;
    }

    /// A handler that fires when the ACCESS message "name" arrives (Fire sends it).
    protected static AccessOnReceiveMessage Handler(GameObject go, MessageName name = MessageName.Click_Play)
    {
        var h = go.AddComponent<AccessOnReceiveMessage>();
        h.messageName = name;
        return h;
    }

    protected void Fire(MessageName name = MessageName.Click_Play)
    {
        // This sends the enum's name as the message. Handler and Listen use the same ToString
        // names, so both a handler and the log see each Fire.
        Manager.MessageCall(this, name.ToString());
    }

    protected List<string> CaptureLog()
    {
        var lines = new List<string>();
        // Entries read as type:text, so a warning "fired" appears as Warning:fired. The list keeps
        // filling after it is returned, as logs arrive.
        Application.RegisterLogCallback((text, stack, type) => lines.Add(type + ":" + text));
        return lines;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(expected == actual, "expected " + expected + ", got " + actual);
    }

    static AnimationCurve Curve(params float[] timeValue)
    {
        var curve = new AnimationCurve();
        // Arguments are time, value pairs, so the count must be even. For example, Curve(0, 0,
        // 0.5f, 1, 1, 1) adds keys (0, 0), (0.5, 1) and (1, 1).
        for (int i = 0; i < timeValue.Length; i += 2)
            curve.AddKey(timeValue[i], timeValue[i + 1]);
        return curve;
    }

    internal static void Click(float x, float y)
    {
        // The third argument is given for the press frame and dropped for the release frame. The
        // Step after each puts press and release in separate frames.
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
        // While AIM_OFF is active, the interruptor stops the rest of the click handler's chain.
        Act<AccessActionChainInterruptor>(click).interruptIfStateOn = new[] { FSMStates.AIM_OFF };
        Send(click, MessageName.Click_Settings);                       // after the interruptor: never runs
        Send(release, MessageName.Click_NextLevel);
        Send(drag, MessageName.Click_HelpButton);
        button.SetActive(true);
        // AIM_OFF must be active when the click runs, or the interruptor would let Click_Settings
        // through.
        FSMCore.SetStateActive(FSMStates.AIM_OFF, this);
        // The listeners are registered after activation, so the log holds only what the clicks
        // below send.
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits,
            MessageName.Click_Settings, MessageName.Click_NextLevel, MessageName.Click_HelpButton);

        Click(600, 400);
        // The press gives Click_Play. The click sends Click_Return, skips Click_Chat, sends
        // Click_Credits and stops at the interruptor. The release gives Click_NextLevel. The
        // pointer never moved, so the drag handler sends nothing.
        Assert.Equal(new[] { "Click_Play", "Click_Return", "Click_Credits", "Click_NextLevel" }, log);

        log.Clear();
        Click(100, 100);
        // A click at (100, 100) misses the button, so no handler runs.
        Assert.Empty(log);

        Player.SetMouse(600, 400, 0);
        Player.Step();
        // Moving 30 pixels with the button held is a drag. The press sends Click_Play and the drag
        // sends Click_HelpButton; the button is never let go, so no release or click follows.
        Player.SetMouse(630, 400, 0);
        Player.Step();
        Assert.Equal(new[] { "Click_Play", "Click_HelpButton" }, log);
        Assert.True(FSMCore.IsActive(FSMStates.Mouse_Mobile_OnDragEnable));

        log.Clear();
        click.OnEvent(true);                     // a forced click, as ObvobexGuiOnClickSpecial sends, needs no pointer
        // The forced click runs the same chain as a real one: Click_Chat is still skipped, and the
        // interruptor still stops Click_Settings.
        Assert.Equal(new[] { "Click_Return", "Click_Credits" }, log);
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
        // Key up fires for A or any alternative key. Only Space is ever pressed, so Click_Return
        // comes through the alternative.
        up.alternativeKeys = new[] { KeyCode.Space };
        var held = keys.AddComponent<AccessOnInputGetKey>();
        held.key = KeyCode.Space;
        Send(down, MessageName.Click_Play);
        Send(up, MessageName.Click_Return);
        Send(held, MessageName.Click_Chat);

        GameObject gate = Inactive("Gate");
        gate.transform.position = new Vector3(0, 300, 0);
        // This is a trigger collider at the gate's position, which the ball made below overlaps.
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
        // On the first frame with Space held, key down sends Click_Play and the held key sends
        // Click_Chat, then the sprite first becomes visible (Click_NextLevel). The second frame
        // gives only Click_Chat. Letting Space go gives Click_Return.
        Assert.Equal(new[] { "Click_Play", "Click_Chat", "Click_NextLevel", "Click_Chat", "Click_Return" }, log);

        log.Clear();
        // The sprite is moved far outside the camera's view, so it becomes invisible on the next
        // frame and sends Click_HelpButton.
        sprite.transform.position = new Vector3(5000, 0, 0);
        var ball = new GameObject("Ball");
        ball.transform.position = new Vector3(0, 300, 0);
        ball.AddComponent<BoxCollider>();
        // Without gravity the ball stays where it was placed, overlapping the gate's trigger.
        ball.AddComponent<Rigidbody>().useGravity = false;
        Player.Step();
        Assert.Equal(new[] { "Click_HelpButton" }, log); // the trigger's action waits its waitBeforeAction
        // 0.12 seconds is past the 0.1-second wait, so Click_Settings now arrives after
        // Click_HelpButton.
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
        // Any of the three platforms counts. The Click_Chat in the assert below shows the player's
        // platform is one of them.
        platform.morePlatforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.WindowsPlayer };
        Send(platform, MessageName.Click_Chat);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits);

        panel.SetActive(true);
        Player.Step();
        panel.SetActive(false);
        // Enabling sends Click_Play, the platform check sends Click_Chat, and disabling sends
        // Click_Return.
        Assert.Equal(new[] { "Click_Play", "Click_Chat", "Click_Return" }, log);

        // Once the listeners are cleared (a scene change), disabling no longer counts.
        Manager.ClearListeners();
        log.Clear();
        // ClearListeners removed the test's own listeners too, so they are registered again.
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_Credits);
        panel.SetActive(true);
        panel.SetActive(false);
        Assert.Equal(new[] { "Click_Play", "Click_Chat" }, log);

        log.Clear();
        // The platform is set before the localization handler is made, so the handler sees Russian
        // when its object is activated.
        Player.SetPlatform(RuntimePlatform.WindowsPlayer, SystemLanguage.Russian);
        GameObject lang = Inactive("Lang");
        Send(lang.AddComponent<AccessOnLocalization>(), MessageName.Click_Credits);
        lang.SetActive(true);
        // Activation both turns on the language's FSM state and runs the handler's action.
        Assert.True(FSMCore.IsActive(FSMStates.Language_Russian));
        Assert.Equal(new[] { "Click_Credits" }, log);
    }

    [Fact]
    public void FsmMessageScreenAnimationAndTimerHandlersRunTheirActions()
    {
        GameObject go = Inactive("Listener");
        var on = go.AddComponent<AccessOnFsmStateEnabled>();
        var off = go.AddComponent<AccessOnFsmStateDisabled>();
        // Both handlers watch SOUND_ON through the FSM: one acts when it turns on, the other when
        // it turns off.
        on.usingFsm = off.usingFsm = true;
        on.fsmStates = off.fsmStates = new[] { FSMStates.SOUND_ON };
        Send(on, MessageName.Click_Play);
        Send(off, MessageName.Click_Return);
        var receive = go.AddComponent<AccessOnReceiveMessage>();
        receive.messageName = MessageName.Click_Settings;
        // Either Click_Settings or Click_Credits sets off this handler; the test sends only
        // Click_Credits.
        receive.moreMessageNames = new[] { MessageName.Click_Credits };
        Send(receive, MessageName.Click_Chat);
        Send(go.AddComponent<AccessOnScreenChanged>(), MessageName.Click_NextLevel);
        Animation anim = go.AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "run", wrapMode = WrapMode.Loop };
        // With playAutomatically off, the clip starts only at anim.Play below, so the start
        // handler fires then and not on activation.
        anim.playAutomatically = false;
        var animState = go.AddComponent<AccessOnAnimationState>();
        animState.animationClip = anim.clip;
        animState.ifStart = true;
        Send(animState, MessageName.Click_HelpButton);
        var enabled = go.AddComponent<AccessOnEnabled>();
        // Activation starts a 0.5-second timer, and the timer handler sends Click_ExitToMenu when
        // it runs out.
        Act<AccessActionSetTimer>(enabled).time = 0.5f;
        Send(go.AddComponent<AccessOnTimer>(), MessageName.Click_ExitToMenu);
        Listen(MessageName.Click_Play, MessageName.Click_Return, MessageName.Click_Chat, MessageName.Click_NextLevel,
            MessageName.Click_HelpButton, MessageName.Click_ExitToMenu);
        go.SetActive(true);
        Player.Step();

        FSMCore.SetStateActive(FSMStates.SOUND_ON, this);
        // Turning SOUND_OFF on turns SOUND_ON off, as the Click_Return in the assert shows.
        FSMCore.SetStateActive(FSMStates.SOUND_OFF, this);
        // Sent by its name string, this matches only the handler's moreMessageNames entry.
        Manager.MessageCall(this, "Click_Credits");
        Assert.Equal(new[] { "Click_Play", "Click_Return", "Click_Chat" }, log);

        log.Clear();
        Player.SetScreen(1000, 800);
        anim.Play();
        Run(0.2f);
        // The animation start comes first, then the screen change is noticed during the run. The
        // timer has not run out: one 0.02-second frame plus 0.2 seconds is 0.22 of its 0.5
        // seconds.
        Assert.Equal(new[] { "Click_HelpButton", "Click_NextLevel" }, log);
        // Another 0.35 seconds brings the total to 0.57, past the timer's 0.5, so Click_ExitToMenu
        // follows.
        Run(0.35f);
        Assert.Equal(new[] { "Click_HelpButton", "Click_NextLevel", "Click_ExitToMenu" }, log);
    }

    [Fact]
    public void ObjectActionsChangeTheirTargets()
    {
        List<string> lines = CaptureLog();
        GameObject controller = Inactive("Controller");
        controller.AddComponent<BoxCollider>();
        controller.AddComponent<MeshRenderer>();
        var rendererChild = new GameObject("RendererChild");
        // The child renderer gives the childrensRenderers option a second renderer to switch off.
        rendererChild.transform.parent = controller.transform;
        rendererChild.AddComponent<MeshRenderer>();
        var h = Handler(controller);

        var box = new GameObject("Box");
        // This is a script on Box whose enabled flag the ActivateMonobeh action turns off.
        AccessOnTimer boxScript = box.AddComponent<AccessOnTimer>();
        GameObject child = Inactive("Child");
        child.transform.parent = box.transform;
        // The child's mouse-up handler receives all three Unity messages below, and each delivery
        // sends Click_Return.
        Send(child.AddComponent<AccessOnMouseUpAsButton>(), MessageName.Click_Return);
        child.SetActive(true);
        var other = new GameObject("Other");
        var doomed = new GameObject("Doomed");
        GameObject coin = Player.Prefab("Coin");

        var mono = Act<AccessActionActivateMonobeh>(h);
        mono.set = ActionOnOff.Off;
        mono.target = boxScript;
        var active = Act<AccessActionSetActive>(h);
        // PingPong flips the target each time the chain runs: off on the first Fire, on again on
        // the second.
        active.set = ActionOnOff.PingPong;
        active.targetsObjects = new[] { other };
        var layer = Act<AccessActionSetLayer>(h);
        layer.target = box;
        // Layer 5 goes to Box and, as the asserts show, to its child as well.
        layer.Layer = 5;
        Act<AccessActionDestroy>(h).target = doomed.transform;
        var spawn = Act<AccessActionInstantiate>(h);
        spawn.source = coin;
        spawn.parentTo = box.transform;
        spawn.localPosition = new Vector3(1, 2, 3);
        spawn.destroyByTimer = true;
        // The copy is destroyed 0.1 seconds after it is made, a time that Run(0.12) below passes.
        spawn.destroyAfter = 0.1f;
        var state = Act<AccessActionSetActivationState>(h);
        state.setRenderer = ActionOnOff.Off;
        state.childrensRenderers = true;
        // The collider flips the same way: off on the first Fire, back on with the second.
        state.SetCollider = ActionOnOff.PingPong;
        var unity = Act<AccessActionSendUnityMessage>(h);
        unity.message = "OnMouseUpAsButton";
        // A broadcast from Box reaches the handler on its child.
        unity.messageType = AccessActionSendUnityMessage.UnityMessageType.BroadcastMessage;
        unity.targets = new[] { box };
        // Grandchild has no handler of its own. The upward send from it reaches the child's
        // handler above it.
        var grandchild = new GameObject("Grandchild");
        grandchild.transform.parent = child.transform;
        var direct = Act<AccessActionSendUnityMessage>(h);
        direct.message = "OnMouseUpAsButton";
        // With the default message type, the message goes to the child itself.
        direct.targets = new[] { child };
        var upwards = Act<AccessActionSendUnityMessage>(h);
        upwards.message = "OnMouseUpAsButton";
        upwards.messageType = AccessActionSendUnityMessage.UnityMessageType.SendMessageUpwards;
        upwards.targets = new[] { grandchild };
        var debug = Act<AccessActionDebugLog>(h);
        debug.logType = AccessActionDebugLog.LogType.Warning;
        debug.logText = "fired";
        Act<AccessActionDebugBreak>(h);
        controller.SetActive(true);
        Listen(MessageName.Click_Return);
        Player.Step();

        Fire();
        // The frame after Fire lets Doomed's destruction take effect before it is compared with
        // null.
        Player.Step();
        Assert.False(boxScript.enabled);
        Assert.False(other.activeSelf);
        Assert.Equal(5, box.layer);
        Assert.Equal(5, child.layer);
        // This uses == rather than Assert.Null, because a destroyed object is still a reference
        // and only UnityEngine.Object's == reports it as null.
        Assert.True(doomed == null);
        // Instantiate names the copy after the prefab with "(Clone)" appended, and the spawn
        // action put it under Box.
        Transform copy = box.transform.Find("Coin(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), copy.localPosition);
        Assert.All(controller.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
        Assert.False(controller.collider.enabled);
        Assert.Equal(new[] { "Click_Return", "Click_Return", "Click_Return" }, log); // broadcast, direct, upwards
        Assert.Contains("Warning:fired", lines);
        Run(0.12f);
        Assert.True(copy == null);

        // The asserts follow this Fire without a Step, so the two ping-pong flips happen within
        // the call.
        Fire();
        Assert.True(other.activeSelf);
        Assert.True(controller.collider.enabled);
    }

    [Fact]
    public void CameraAndRigidbodyActionsChangeTheirTargets()
    {
        GameObject eye = Inactive("Eye", typeof(Camera));
        var h = Handler(eye);
        Act<AccessActionClear_Camera>(h);
        var cull = Act<AccessActionSetCullDistances>(h);
        // This makes a full array of 32 layer distances, with only layer 3 set.
        cull.layerCullDistances = new float[32];
        cull.layerCullDistances[3] = 50f;
        var second = new GameObject("Second").AddComponent<Camera>();
        var mask = Act<AccessActionSetCullingMask>(h);
        mask.actionCamera = second;
        // 6 is binary 110, which selects layers 1 and 2.
        mask.cullingMask = 6;
        var off = Act<AccessActionSetCameraOn>(h);
        off.set = ActionOnOff.Off;
        off.targetCamera = second;

        var body = new GameObject("Body").AddComponent<Rigidbody>();
        // The body starts kinematic, so the later assert shows the kinematic action turned that
        // off.
        body.isKinematic = true;
        body.useGravity = false;
        body.transform.position = new Vector3(10, 0, 0);
        // Turned 90 degrees about y, the body's local x axis points along world -z: rotating (1,
        // 0, 0) this way gives (0, 0, -1).
        body.transform.rotation = Quaternion.Euler(0, 90, 0);
        var kinematic = Act<AccessActionSetIsKinematic>(h);
        kinematic.body = body;
        var force = Act<AccessAction_AddForce>(h);
        force.body = body;
        force.force = new Vector3(1, 0, 0);
        force.localForce = true;
        // VelocityChange adds straight to the velocity and ignores mass, so one unit along local x
        // becomes a velocity of (0, 0, -1).
        force.forceMode = ForceMode.VelocityChange;
        var sleeper = new GameObject("Sleeper").AddComponent<Rigidbody>();
        sleeper.isKinematic = true;
        // Sleeper starts asleep and kinematic, so all three asserts on it show the wake-up
        // action's changes.
        sleeper.Sleep();
        var wake = Act<AccessActionWakeUp>(h);
        wake.targetRigidbody = sleeper;
        wake.useGravity = true;

        var spinner = new GameObject("Spinner");
        // This action comes before the rotation action, so the rotation already uses GUI scale
        // 0.5.
        Act<AccessActionSet_GUI_TimeScale>(h).timeScale = 0.5f;
        var spin = Act<AccessAction_RotatePerSecond>(h);
        spin._transform = spinner.transform;
        spin.angles = new Vector3(0, 100, 0);
        Act<AccessActionSetTimeScale>(h).time = 0.25f;
        eye.SetActive(true);
        Player.Step();

        Fire();
        Assert.Equal(50f, eye.camera.layerCullDistances[3]);
        Assert.Equal(6, second.cullingMask);
        Assert.False(second.enabled);
        Assert.False(body.isKinematic);
        Assert.False(sleeper.IsSleeping());
        Assert.False(sleeper.isKinematic);
        Assert.True(sleeper.useGravity);
        Assert.Equal(0.5f, AccessEventHandler.TimeScale);
        Assert.Equal(1f, spinner.transform.eulerAngles.y, 3); // 100 degrees/s x 0.02 s x GUI scale 0.5
        Assert.Equal(0.25f, Time.timeScale);
        // Four frames of 0.02 seconds at time scale 0.25 add up to 0.02 seconds of game time.
        Player.Step(4);                          // a fixed step at time scale 0.25
        Near(new Vector3(0, 0, -1), body.velocity); // the local x axis of a body turned 90 degrees

        // A prefab's add-rigidbody action, set up in the editor, still works on its copies.
        GameObject crate = Player.Prefab("Crate");
        var enabled = crate.AddComponent<AccessOnEnabled>();
        var add = Act<AccessAction_AddRigidBody>(enabled);
        add.mass = 2f;
        // InitInEditor is called by hand here. The asserts show the copy gets a Rigidbody with
        // mass 2, while the prefab itself stays without one.
        add.InitInEditor(enabled);
        var copy = (GameObject)Object.Instantiate(crate);
        Assert.Equal(2f, copy.rigidbody.mass);
        Assert.Null(crate.GetComponent<Rigidbody>());
    }

    [Fact]
    public void FsmScreenUrlReflectionAndConditionActions()
    {
        List<string> lines = CaptureLog();
        GameObject go = Inactive("Controller");
        var h = Handler(go);
        var set = Act<AccessActionSetFSMState>(h);
        set.state = FSMStates.MUSIC_ON;
        set.additionalStates = new[] { FSMStates.SOUND_ON };
        // With waitForEndOfFrame, MUSIC_ON is still off right after Fire and on after the next
        // Step.
        set.waitForEndOfFrame = true;
        Act<AccessActionSetHighScreenResolution>(h);
        Act<AccessActionFullScreen>(h);
        // The URL shows up in the log as an Application.OpenURL line, which CaptureLog catches.
        Act<AccessActionOpenUrl>(h).url = "http://example.org/game";

        var body = new GameObject("Body").AddComponent<Rigidbody>();
        var execute = Act<AccessActionExecute>(h);
        // By the asserts, the elements act on this Rigidbody: mass is set to 3 and Sleep is
        // called.
        execute.TargetObject = body;
        var mass = new ExecuteElementVariable { Name = "mass", variableValue = 3f, variableTypeName = typeof(float).AssemblyQualifiedName };
        // A variable's key joins float's CLR type name, Single, with the member name. The
        // function's key below is its name alone.
        mass.hash = ACCESS.Core.MD5Core.GetHashString("Singlemass");
        var sleep = new ExecuteElementFunction { Name = "Sleep", hash = ACCESS.Core.MD5Core.GetHashString("Sleep") };
        execute.ExecuteElements = new List<ExecuteElement> { mass, sleep };
        execute.Serialize();                     // the editor keeps the list as Base64 text
        // The list is emptied after serializing, so the action can only work from its serialized
        // text.
        execute.ExecuteElements = new List<ExecuteElement>();

        // The player's platform must be Android or Windows for the chain to reach the next send.
        Act<AccessActionIfTargetPlatform>(h).targetPlatforms = new[] { RuntimePlatform.Android, RuntimePlatform.WindowsPlayer };
        Send(h, MessageName.Click_Return);
        Act<AccessActionIsWebPlayer>(h);         // not a web player: the chain stops here
        Send(h, MessageName.Click_Chat);

        var revolve = Handler(go, MessageName.Click_Settings);
        // Each run moves to the next state in the array and wraps at the end.
        Act<AccessActionFSMStateRevolver>(revolve).states = new[] { FSMStates.Tutorial_AncorGlow, FSMStates.Tutorial_BombGlow };
        go.SetActive(true);
        Listen(MessageName.Click_Return, MessageName.Click_Chat);
        Player.Step();

        Fire();
        Assert.False(FSMCore.IsActive(FSMStates.MUSIC_ON));
        Player.Step();
        Assert.True(FSMCore.IsActive(FSMStates.MUSIC_ON));
        Assert.True(FSMCore.IsActive(FSMStates.SOUND_ON));
        Assert.Equal(1920, Screen.width);
        Assert.False(Screen.fullScreen);         // the high resolution set it, the full screen toggle cleared it
        Assert.Contains("Log:Application.OpenURL: http://example.org/game", lines);
        Assert.Equal(3f, body.mass);
        Assert.True(body.IsSleeping());
        // Click_Return comes from the send before the web-player check. Click_Chat, which comes
        // after the check, never arrives.
        Assert.Equal(new[] { "Click_Return" }, log);

        var seen = new List<FSMStates>();
        for (int i = 0; i < 3; i++)
        {
            Fire(MessageName.Click_Settings);
            // Only two states are in play, so any result other than Tutorial_AncorGlow is counted
            // as Tutorial_BombGlow.
            seen.Add(FSMCore.IsActive(FSMStates.Tutorial_AncorGlow) ? FSMStates.Tutorial_AncorGlow : FSMStates.Tutorial_BombGlow);
        }
        // Three runs over two states: the third wraps back to the first.
        Assert.Equal(new[] { FSMStates.Tutorial_AncorGlow, FSMStates.Tutorial_BombGlow, FSMStates.Tutorial_AncorGlow }, seen);
    }

    [Fact]
    public void TweenActionsFollowTheirCurveAndPlayBackOnPingPong()
    {
        GameObject go = Inactive("Tweened");
        BoxCollider box = go.AddComponent<BoxCollider>();
        var h = Handler(go);
        var move = Act<AccessActionSetTransformation>(h);
        move.transformationType = ActionTransformationType.Position;
        move.playType = AnimationPlayType.PingPong;
        move.to = new Vector3(10, 0, 0);
        move.transformationCurve = Curve(0, 0, 0.5f, 1, 1, 1);   // there at half time
        var material = new Material(Shader.Find("Diffuse"));
        var tint = Act<AccessActionSetColorRGBA>(h);
        tint.material = material;
        tint.playType = AnimationPlayType.PingPong;
        tint.from = Color.black;
        tint.to = Color.white;
        // The colour ramps straight from black to white over curve times 0 to 1.
        tint.transformationCurve = Curve(0, 0, 1, 1);
        go.SetActive(true);
        Player.Step();

        Fire();
        // 0.52 seconds is past the curve's peak at 0.5, so the object is at its target while the
        // tween still runs. The collider stays off for as long as the tween runs.
        Run(0.52f);
        Near(new Vector3(10, 0, 0), go.transform.localPosition);
        Assert.False(box.enabled);
        Assert.True(move.inAction);
        // By 1.12 seconds in total the tween has ended: the collider is back on and the colour is
        // at its end value.
        Run(0.6f);
        Assert.True(box.enabled);
        Assert.False(move.inAction);
        Assert.Equal(Color.white, material.color);

        // The second Fire plays the ping-pong back toward the start.
        Fire();
        // Played backward, the curve holds 1 from time 1 down to 0.5, so after 0.3 seconds x still
        // reads 10.
        Run(0.3f);
        Near(new Vector3(10, 0, 0), go.transform.localPosition); // the way back starts where it stands
        Run(0.8f);
        // 1.1 seconds in total completes the way back to the start position and to black.
        Near(Vector3.zero, go.transform.localPosition);
        Assert.Equal(Color.black, material.color);

        // Fired again while playing, a ping-pong turns back from where it is, in the time it has run.
        Fire();
        Run(0.2f);
        // After 0.2 seconds forward the object is partway out, with x past 1.
        Assert.True(go.transform.localPosition.x > 1f);
        Fire();
        Run(0.22f);
        // Running back takes the 0.2 seconds already run. The 0.22 leaves one frame's margin, so
        // the object ends at the start with the tween finished.
        Near(Vector3.zero, go.transform.localPosition);
        Assert.True(box.enabled);
        Assert.False(move.inAction);
    }

    [Fact]
    public void AnimationAndAudioActionsPlayAndStop()
    {
        GameObject go = Inactive("Actor");
        Animation anim = go.AddComponent<Animation>();
        anim.playAutomatically = false;
        AudioSource own = go.AddComponent<AudioSource>();
        own.loop = true;
        var other = new GameObject("Speaker").AddComponent<AudioSource>();
        // Looping keeps the source playing across the frames below, so an isPlaying of false can
        // only come from a stop.
        other.loop = true;
        other.clip = new AudioClip { name = "music" };
        var play = Handler(go);
        var run = Act<AccessActionAnimation>(play);
        run.type = ActionAnimationType.Run;
        run.animationClip = new AnimationClip { name = "wave", wrapMode = WrapMode.Loop };
        var source = Act<AccessActionAudioSource>(play);
        source.audioSource = other;
        source.callMethod = AccessActionAudioSource.SHow.Play;
        var sound = Act<AccessAction_Sound>(play);
        // This plays on the handler's own AudioSource: the assert finds the clip "hello" set on it
        // and playing.
        sound.type = ActionSoundType.Play;
        sound.audioClip = new AudioClip { name = "hello" };
        anim.clip = run.animationClip;
        // Two more handlers sit on the same object: Click_Chat pauses the animation and
        // Click_Credits resumes it.
        Act<AccessActionAnimation>(Handler(go, MessageName.Click_Chat)).type = ActionAnimationType.Pause;
        Act<AccessActionAnimation>(Handler(go, MessageName.Click_Credits)).type = ActionAnimationType.Continue;
        var stop = Handler(go, MessageName.Click_Return);
        Act<AccessActionStopAllAnimations>(stop);
        // PingPong on a sound that is playing stops it, as the last assert shows.
        Act<AccessAction_Sound>(stop).type = ActionSoundType.PingPong;
        go.SetActive(true);
        Player.Step();

        Fire();
        Player.Step();
        Assert.True(anim.IsPlaying("wave"));
        Assert.True(other.isPlaying);
        Assert.Equal("hello", own.clip.name);
        Assert.True(own.isPlaying);

        // Ten frames move the clip's time past 0, so the check below can tell a resume from a
        // restart.
        Player.Step(10);
        float at = anim["wave"].time;
        Assert.True(at > 0f);
        Fire(MessageName.Click_Chat);
        Assert.False(anim.isPlaying);
        Fire(MessageName.Click_Credits);
        Assert.True(anim.IsPlaying("wave"));
        // Continue keeps the paused time exactly rather than starting the clip over.
        Assert.Equal(at, anim["wave"].time);

        Fire(MessageName.Click_Return);
        Assert.False(anim.isPlaying);
        Assert.False(own.isPlaying);
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    static void Set(object o, string field, object value)
    {
        // This reaches private fields too. A misspelt name gives null from GetField and then a
        // NullReferenceException.
        o.GetType().GetField(field, Any).SetValue(o, value);
    }

    /// Adds a row to an executor's table as its inspector does: the member's id, a row number,
    /// and the row of values in the list that member reads (none for a row without values).
    static void Row(AccessActionBase executor, int memberId, bool method, string list, params object[] fieldsAndValues)
    {
        System.Type t = executor.GetType();
        var table = (System.Collections.IList)t.GetField("itemTable", Any).GetValue(executor);
        // ItemTable is a non-public nested type, so it is created through Activator with
        // non-public constructors allowed.
        object item = System.Activator.CreateInstance(t.GetNestedType("ItemTable", BindingFlags.NonPublic), true);
        // Rows are numbered from 1 in the order added. The value row's uin repeats that number,
        // which ties the two rows together.
        int number = table.Count + 1;
        Set(item, "itemNameUin", memberId);
        Set(item, "itemNumber", number);
        Set(item, "method", method);
        table.Add(item);
        var values = (System.Collections.IList)t.GetField(list, Any).GetValue(executor);
        // The value row's type is the list's element type, read from its generic argument.
        object row = System.Activator.CreateInstance(values.GetType().GetGenericArguments()[0], true);
        Set(row, "uin", number);
        // Name, value pairs fill the row. For a method with no arguments none are given, and the
        // row holds only its uin.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            Set(row, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
        values.Add(row);
    }

    [Fact]
    public void ExecutorsRunTheirTablesOnTheirTargets()
    {
        List<string> lines = CaptureLog();
        GameObject go = Inactive("Effects");
        Animation anim = go.AddComponent<Animation>();
        anim.playAutomatically = false;
        AudioSource audio = go.AddComponent<AudioSource>();
        ParticleSystem particles = go.AddComponent<ParticleSystem>();
        ParticleSystemRenderer particleRenderer = go.AddComponent<ParticleSystemRenderer>();
        var h = Handler(go);

        var transform = Act<TransformExecutor>(h);
        Set(transform, "targetTransform", go.transform);
        // The target starts at the origin with no rotation, so the translation moves it to (1, 0,
        // 0) whether it is taken as local or world.
        Row(transform, -1374353205, true, "MethodArgumentVector3translationItems", "translation", new Vector3(1, 0, 0));
        Row(transform, 1233392217, false, "VariableDataVector3localScaleItems", "localScale", new Vector3(2, 2, 2));

        var animation = Act<AnimationExecutor>(h);
        Set(animation, "targetAnimation", anim);
        var clip = new AnimationClip { name = "idle", wrapMode = WrapMode.Loop };
        Row(animation, 488487207, false, "VariableDataAnimationClipclipItems", "clip", clip);
        Row(animation, -1267595847, true, "MethodArgumentStringanimationItems", "animation", "idle");

        var application = Act<ApplicationExecutor>(h);
        Row(application, 66763526, false, "VariableDataInttargetFrameRateItems", "targetFrameRate", 30);
        Row(application, 1007070858, true, "MethodArgumentStringurlItems", "url", "http://example.org/shop");

        var sound = Act<AudioSource1Executor>(h);
        Set(sound, "targetAudioSource", audio);
        Row(sound, -157029459, false, "VariableDataAudioClipclipItems", "clip", new AudioClip { name = "theme" });
        Row(sound, 1488454386, false, "VariableDataBoolloopItems", "loop", true);
        Row(sound, -497265899, false, "VariableDataFloatvolumeItems", "volume", 0.5f);
        // This method row has no values; the later assert finds the source playing.
        Row(sound, -67765746, true, "MethodArgumentItems");

        var emitter = Act<ParticleSystemExecutor>(h);
        Set(emitter, "targetParticleSystem", particles);
        Row(emitter, -1515456, false, "VariableDataFloatstartSizeItems", "startSize", 3f);
        Row(emitter, -16336408, true, "MethodArgumentItems");

        var look = Act<ParticleSystemRendererExecutor>(h);
        Set(look, "targetParticleSystemRenderer", particleRenderer);
        Row(look, -565049783, false, "VariableDataFloatlengthScaleItems", "lengthScale", 4f);
        Row(look, 112788856, false, "VariableDataBoolenabledItems", "enabled", false);

        var screen = Act<ScreenExecutor>(h);
        // The method row passes fullscreen false and the later variable row sets fullScreen true.
        // The assert finds true, so the rows run in table order.
        Row(screen, -114055919, true, "MethodArgumentIntwidthIntheightBoolfullscreenItems", "width", 800, "height", 600, "fullscreen", false);
        Row(screen, -446103802, false, "VariableDataBoolfullScreenItems", "fullScreen", true);
        go.SetActive(true);
        Player.Step();

        Fire();
        Near(new Vector3(1, 0, 0), go.transform.position);
        Near(new Vector3(2, 2, 2), go.transform.localScale);
        Assert.Same(clip, anim.clip);
        Assert.True(anim.IsPlaying("idle"));
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Contains("Log:Application.OpenURL: http://example.org/shop", lines);
        Assert.Equal("theme", audio.clip.name);
        Assert.Equal(0.5f, audio.volume);
        Assert.True(audio.isPlaying);
        Assert.Equal(3f, particles.startSize);
        Assert.True(particles.isPlaying);
        Assert.Equal(4f, particleRenderer.lengthScale);
        Assert.False(particleRenderer.enabled);
        Assert.Equal(800, Screen.width);
        Assert.Equal(600, Screen.height);
        Assert.True(Screen.fullScreen);
    }

    static T Widget<T>(Component parent, string name) where T : AccessLayoutScript
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        T node = go.AddComponent<T>();
        node.material = new Material(Shader.Find("GUI"));
        return node;
    }

    [Fact]
    public void LayoutLocalizationAndSlidePanelActionsChangeTheirWidgets()
    {
        // The widget scene of AccessWidgetTests: GUI camera, fonts and atlases, a GUI root filling
        // the 1200x800 screen (400 px a world unit) and a 400x300 slide panel of three pages.
        GuiCamera();
        GameObject res = Inactive("GuiResources", typeof(AccessFontsScript), typeof(AccessGUIAtlasesScript));
        var fonts = res.GetComponent<AccessFontsScript>();
        var atlases = res.GetComponent<AccessGUIAtlasesScript>();
        fonts.fontMaterial = atlases.atlasMaterial = new Material(Shader.Find("GUI"));
        res.SetActive(true);
        GameObject root = Inactive("GUI", typeof(AccessGUIScript));
        var gui = root.GetComponent<AccessGUIScript>();
        gui.skin = ScriptableObject.CreateInstance<GUISkin>();
        gui.fonts = fonts;
        gui.guiAtlases = atlases;
        gui.fill = AccessLayoutScript.Fill.ALL;
        AccessSlidePanelScript slide = Widget<AccessSlidePanelScript>(gui, "Slide");
        // posXMax 2 matches three pages at posX 0, 1 and 2. addCollider gives the panel the
        // BoxCollider that is checked after Fire.
        slide.width = 400; slide.height = 300; slide.addCollider = true; slide.posXMax = 2;
        slide.alignHorizontal = AccessLayoutScript.AlignHorizontal.CENTER;
        slide.alignVertical = AccessLayoutScript.AlignVertical.CENTER;
        var area = Widget<AccessSlidePanelAreaScript>(slide, "Area");
        for (int i = 0; i < 3; i++)
        {
            var page = Widget<AccessSlidePageScript>(area, "Page");
            page.fill = AccessLayoutScript.Fill.ALL;
            page.posX = i;
        }
        root.SetActive(true);
        var text = new GameObject("Title").AddComponent<AccessTextScript>();
        text.text = "Play";
        // Russian is set before the actions run, so the localization action picks the Russian
        // entry.
        Player.SetPlatform(RuntimePlatform.WindowsPlayer, SystemLanguage.Russian);

        GameObject go = Inactive("Actions");
        var h = Handler(go);
        var size = Act<AccessActionLayoutScriptSet>(h);
        size.script = slide;
        size.width = 600;
        size.height = 200;
        // Recreating the panel after the size change gives it the new collider size and page width
        // checked below.
        Act<AccessActionRecreateSlidePanel>(h).script = slide;
        var localize = Act<AccessActionSetLocalizationText>(h);
        localize.textComponent = text;
        localize.serializationData = new[]
        {
            new AccessActionSetLocalizationText.SerializationData { language = SystemLanguage.English, text = "Play" },
            new AccessActionSetLocalizationText.SerializationData { language = SystemLanguage.Russian, text = "Играть" },
        };
        // The rows run in order: SwitchPage to page 1 first, then SetPage to page 2.
        var pages = Act<AccessSlidePanelScriptExecutor>(h);
        Set(pages, "targetAccessSlidePanelScript", slide);
        Row(pages, -1802525555, true, "MethodArgumentIntposXIntposYItems", "posX", 1, "posY", 0); // SwitchPage
        Row(pages, -1559849244, true, "MethodArgumentIntposXIntposYItems", "posX", 2, "posY", 0); // SetPage
        go.SetActive(true);
        Player.Step();
        // Before Fire a page is 400 px, one unit wide, and page 0 is in view at the panel's x 0.
        // That puts the area's centre, where the middle page sits, one unit to the right.
        Assert.Equal(1f, area.transform.position.x, 4);

        Fire();
        // Recreated at 600x200 px: the collider takes the new size, and pages are 1.5 units wide,
        // so SetPage(2, 0) puts the area's centre 1.5 units left of the panel's at once.
        Near(new Vector3(1.5f, 0.5f, 0), slide.GetComponent<BoxCollider>().size);
        Assert.Equal(-1.5f, area.transform.position.x, 4);
        Assert.Equal("Играть", text.text);
        // SwitchPage(1, 0) then slides it to the middle page.
        Run(3);
        Assert.Equal(1, slide.posX);
        // With the middle page in view, the area's centre sits on the panel's, at x 0.
        Assert.Equal(0f, area.transform.position.x, 4);
    }
}
