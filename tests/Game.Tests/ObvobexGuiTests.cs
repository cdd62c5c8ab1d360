// Obvobex.AGUI event handlers, actions and their compensators.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObvobexGuiTests : PlayerTest
{
    /// <summary>
    /// Message names heard, in order, from the listeners that Send registers. Some tests also route
    /// Debug.Log text into it.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one. Listeners, FSM
    /// states and the static GUI time scale left by another test therefore do not carry over.
    /// </summary>
    public ObvobexGuiTests()
    {
        Manager.ClearListeners();
        FSMCore.GetActiveFSMStatesList(); // wakes the FSM, so that ClearAllStates has states to clear
        FSMCore.ClearAllStates();
        // The time-scale test leaves this static at 2; left at 0 or 2, it would change timings in
        // later tests.
        ObvobexGUIEventHandler.TimeScale = 1f;
    }

    // An orthographic GUI camera: screen (600, 400) is the world origin, one pixel one unit.
    static void GuiCamera()
    {
        // Only the Obvobex camera is added here. With orthographicSize 400, one unit is one pixel,
        // so the button's 100-unit collider covers screen x 550..650 and y 350..450.
        var go = new GameObject("GuiCamera");
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<ObvobexGuiCamera>();
    }

    // An inactive button, 100 units wide, at the origin.
    static GameObject Button()
    {
        // The button sits at the world origin, under screen (600, 400), and stays inactive until
        // its handlers are added.
        var go = new GameObject("Button");
        go.SetActive(false);
        go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        go.AddComponent<ObvobexGuiBase>();
        return go;
    }

    static T Handler<T>(GameObject go, params ObvobexGUIActionBase[] actions) where T : ObvobexGUIEventHandler
    {
        T handler = go.AddComponent<T>();
        handler.actions.AddRange(actions);
        return handler;
    }

    /// <summary>
    /// Creates the action as a ScriptableObject and lets the caller set its fields before use; set
    /// may be null.
    /// </summary>
    static T Action<T>(Action<T> set = null) where T : ObvobexGUIActionBase
    {
        T action = ScriptableObject.CreateInstance<T>();
        if (set != null)
            set(action);
        return action;
    }

    // A SendMessage action whose message this test logs.
    ObvobexGuiActionSendMessage Send(Name name)
    {
        // The listener is registered before the action exists, so the action's very first run is
        // already logged.
        Manager.MessageRegister(this, name.ToString(), () => log.Add(name.ToString()));
        return Action<ObvobexGuiActionSendMessage>(a => a.message = name);
    }

    // One finger down at (x0, y0) and up at (x1, y1); Unity mirrors the touch on mouse button 0.
    static void Touch(float x0, float y0, float x1, float y1)
    {
        Player.SetTouches(Player.Touch(0, x0, y0, TouchPhase.Began));
        Player.SetMouse(x0, y0, 0);
        Player.Step();
        Player.SetTouches(Player.Touch(0, x1, y1, TouchPhase.Ended));
        Player.SetMouse(x1, y1);
        Player.Step();
        // The third frame, with no touches, separates one call from the next.
        Player.SetTouches();
        Player.Step();
    }

    /// <summary>
    /// Three message names used only as distinct labels, so the log shows which of press, click and
    /// release fired, and in what order.
    /// </summary>
    const Name Press = Name.Achievement_New, Click = Name.Achievement_None, Release = Name.Achievement_ShowAll;

    /// <summary>
    /// Touches that begin off the button log nothing, even one that ends on it. A touch down and up
    /// on it logs press, click and release, in that order.
    /// </summary>
    [Fact]
    public void ATouchOnTheButtonRunsPressThenClickAndReleaseWhileTheirStatesAreOn()
    {
        GuiCamera();
        GameObject button = Button();
        ObvobexGuiOnClick click = Handler<ObvobexGuiOnClick>(button, Send(Click));
        ObvobexGuiOnPress press = Handler<ObvobexGuiOnPress>(button, Send(Press));
        Handler<ObvobexGuiOnRelease>(button, Send(Release));
        button.SetActive(true);
        Player.Step();

        Touch(100, 100, 100, 100); // elsewhere
        Touch(100, 100, 600, 400); // ends on the button, began elsewhere: no press, so nothing
        Assert.Empty(log);
        Touch(600, 400, 600, 400);
        Assert.Equal(new[] { "Achievement_New", "Achievement_None", "Achievement_ShowAll" }, log);

        // A handler runs only while one of its states is on, an action only while one of its own is.
        click.fsmStates = new[] { FSMStates.SOUND_ON };
        press.actions[0].fsmStates = new[] { FSMStates.MUSIC_ON };
        // With these set, neither SOUND_ON nor MUSIC_ON is on, so the click handler is skipped.
        // The press handler still runs, but its one action is skipped, which leaves only the
        // release.
        FSMCore.SetStateOn(FSMStates.SOUND_OFF, this);
        FSMCore.SetStateOn(FSMStates.MUSIC_OFF, this);
        log.Clear();
        Touch(600, 400, 600, 400);
        Assert.Equal(new[] { "Achievement_ShowAll" }, log);

        // Turning the required states on brings back all three messages.
        FSMCore.SetStateOn(FSMStates.SOUND_ON, this);
        FSMCore.SetStateOn(FSMStates.MUSIC_ON, this);
        log.Clear();
        Touch(600, 400, 600, 400);
        Assert.Equal(new[] { "Achievement_New", "Achievement_None", "Achievement_ShowAll" }, log);

        // An action runs after its waitBeforeAction.
        press.actions[0].waitBeforeAction = 0.5f;
        log.Clear();
        Touch(600, 400, 600, 400);
        // The press action now waits, so click and release log first, and the press message
        // arrives last, after 0.5 s.
        Assert.Equal(new[] { "Achievement_None", "Achievement_ShowAll" }, log);
        Run(0.5f);
        Assert.Equal("Achievement_New", log.Last());
    }

    // ---- Compensators ----

    // A sample value of each field type the actions hold; Unity references point into `target`.
    static object Sample(Type t, GameObject target, Material material, AnimationClip clip, AudioClip audio)
    {
        // The values are chosen to differ from defaults, so a field the round trip loses shows up
        // as a difference: the last enum value rather than the first, a one-element array built by
        // recursion, and a curve rising from 0 to 4. A component field gets target's component of
        // that type, which is null when target has none; unhandled types get null.
        if (t == typeof(bool)) return true;
        if (t == typeof(int)) return 3;
        if (t == typeof(float)) return 2.5f;
        if (t == typeof(string)) return "text";
        if (t == typeof(Vector3)) return new Vector3(1, 2, 3);
        if (t == typeof(Color)) return new Color(0.1f, 0.2f, 0.3f, 0.4f);
        if (t.IsEnum) return Enum.GetValues(t).Cast<object>().Last();
        if (t.IsArray)
        {
            Array a = Array.CreateInstance(t.GetElementType(), 1);
            a.SetValue(Sample(t.GetElementType(), target, material, clip, audio), 0);
            return a;
        }
        if (t == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 4));
        if (t == typeof(Material)) return material;
        if (t == typeof(AnimationClip)) return clip;
        if (t == typeof(AudioClip)) return audio;
        if (t == typeof(GameObject) || t == typeof(Object)) return target;
        if (typeof(Component).IsAssignableFrom(t)) return target.GetComponent(t);
        return null;
    }

    static void AssertSameValue(string what, object expected, object actual)
    {
        // Arrays use reference Equals, so they are compared element by element, and curves are
        // compared by their value at 0.5. Anything else uses Equals, and a failure names the field
        // and both values.
        if (expected is AnimationCurve curve)
            Assert.True(curve.Evaluate(0.5f) == ((AnimationCurve)actual).Evaluate(0.5f), what);
        else if (expected is Array a)
            Assert.True(a.Cast<object>().SequenceEqual(((Array)actual).Cast<object>()), what);
        else
            Assert.True(Equals(expected, actual), what + ": " + expected + " != " + actual);
    }

    [Fact]
    public void EveryActionKeptInAPrefabThroughItsCompensatorComesBackWithItsFields()
    {
        // Target carries a Camera, Rigidbody, MeshRenderer, BoxCollider and an Obvobex press
        // handler, so Sample can fill component fields of those types.
        var target = new GameObject("Target");
        target.AddComponent<Camera>();
        target.AddComponent<Rigidbody>();
        target.AddComponent<MeshRenderer>();
        target.AddComponent<BoxCollider>();
        target.AddComponent<ObvobexGuiOnPress>();
        var material = new Material(Shader.Find("Diffuse"));
        var clip = new AnimationClip();
        var audio = new AudioClip();

        // Reflection collects each concrete action class in the Obvobex assembly. Requiring at
        // least 37 catches a scan that finds too few, which would let the round trip pass while
        // checking little.
        List<Type> types = typeof(ObvobexGuiBase).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(ObvobexGUIActionBase))).ToList();
        Assert.True(types.Count >= 37, "actions in the build: " + types.Count);

        GameObject prefab = Player.Prefab("Button");
        ObvobexGuiOnClick stored = prefab.AddComponent<ObvobexGuiOnClick>();
        foreach (Type type in types)
        {
            var action = (ObvobexGUIActionBase)ScriptableObject.CreateInstance(type);
            // Fields named handler and fields of nested types are skipped, both here and in the
            // comparison below, so only the filled fields are compared.
            foreach (FieldInfo f in type.GetFields())
                if (f.Name != "handler" && !f.FieldType.IsNested)
                    f.SetValue(action, Sample(f.FieldType, target, material, clip, audio));
            action.id = "00184ACEEAEA7CB4"; // a UIN as hex, as UIN.NewUin gives
            stored.actions.Add(action);
        }
        // SerializeActions stores the actions on the prefab's handler. The instantiated copy must
        // then hold new instances of the same types, in the same order, with each compared field
        // equal.
        stored.SerializeActions();

        var copy = ((GameObject)Object.Instantiate(prefab)).GetComponent<ObvobexGuiOnClick>();
        Assert.Equal(types.Count, copy.actions.Count);
        for (int i = 0; i < types.Count; i++)
        {
            ObvobexGUIActionBase before = stored.actions[i], after = copy.actions[i];
            Assert.NotSame(before, after);
            Assert.Equal(types[i], after.GetType());
            foreach (FieldInfo f in types[i].GetFields())
                if (f.Name != "handler" && !f.FieldType.IsNested)
                    AssertSameValue(types[i].Name + "." + f.Name, f.GetValue(before), f.GetValue(after));
        }

        // A copy of a button prefab runs its rebuilt actions on a tap.
        GuiCamera();
        // A separate button prefab with a send action and a SetActive Off action, serialized and
        // copied. A tap on the copy, under screen (600, 400), must log the message and deactivate
        // target.
        GameObject buttonPrefab = Player.Prefab("Button");
        buttonPrefab.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        buttonPrefab.AddComponent<ObvobexGuiBase>();
        Handler<ObvobexGuiOnClick>(buttonPrefab, Send(Click),
            Action<ObvobexGuiActionSetActive>(a => { a.set = ActionOnOff.Off; a.targetsObjects = new[] { target }; }))
            .SerializeActions();
        Object.Instantiate(buttonPrefab);
        Player.Step();
        Touch(600, 400, 600, 400);
        Assert.Equal(new[] { "Achievement_None" }, log);
        Assert.False(target.activeSelf);
    }
    // ---- Actions ----

    // Runs the actions through a handler on go, as its trigger would.
    static ObvobexGUIEventHandler Run(GameObject go, params ObvobexGUIActionBase[] actions)
    {
        // Calls OnEvent directly in place of input. The release handler already on go is reused,
        // so repeated runs on one object go through one handler, and its action list is replaced
        // each time.
        ObvobexGuiOnRelease handler = go.GetComponent<ObvobexGuiOnRelease>();
        if (handler == null)
            handler = go.AddComponent<ObvobexGuiOnRelease>();
        handler.actions = actions.ToList();
        handler.OnEvent();
        return handler;
    }

    // The same for the ACCESS variants (the *_1 actions), which are components of go.
    static void RunAccess(GameObject go, params ACCESS.Action.AccessActionBase[] actions)
    {
        // ACCESS actions are already components of go, added through Access, and the plain event
        // handler runs them the same way.
        AccessEventHandler handler = go.GetComponent<AccessEventHandler>();
        if (handler == null)
            handler = go.AddComponent<AccessEventHandler>();
        handler.actions = actions.ToList();
        handler.OnEvent();
    }

    /// <summary>
    /// ACCESS actions are components, so they are added to go and set there before the run.
    /// </summary>
    static T Access<T>(GameObject go, Action<T> set) where T : ACCESS.Action.AccessActionBase
    {
        T action = go.AddComponent<T>();
        set(action);
        return action;
    }

    /// <summary>
    /// Counts the Ping calls that arrive through Unity messages.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public int calls;
        void Ping() { calls++; }
    }

    [Fact]
    public void ActivationActionsSwitchComponentsObjectsRenderersCollidersCamerasAndLayers()
    {
        var go = new GameObject("Obj");
        var child = new GameObject("Child");
        child.transform.parent = go.transform;
        MeshRenderer renderer = go.AddComponent<MeshRenderer>(), childRenderer = child.AddComponent<MeshRenderer>();
        BoxCollider collider = go.AddComponent<BoxCollider>();
        Camera cam = go.AddComponent<Camera>();
        Receiver mb = go.AddComponent<Receiver>();
        var other = new GameObject("Other");
        Receiver mb2 = other.AddComponent<Receiver>();

        // One run applies six actions. PingPong flips mb and mb2 from enabled to disabled, and the
        // null entries in moreObjects and targetsObjects must be passed over. With
        // childrensRenderers, the activation-state action turns off the child's renderer as well,
        // and PingPong flips the enabled collider off. The layer reaches the child too, as the
        // check on child.layer shows.
        Run(go,
            Action<ObvobexGuiActionActivateMonobeh>(a => { a.set = ActionOnOff.PingPong; a.target = mb; a.moreObjects = new MonoBehaviour[] { mb2, null }; }),
            Action<ObvobexGuiActionSetActive>(a => { a.set = ActionOnOff.Off; a.targetsObjects = new[] { other, null }; }),
            Action<ObvobexGuiActionSetActivationState>(a => { a.setRenderer = ActionOnOff.Off; a.childrensRenderers = true; a.SetCollider = ActionOnOff.PingPong; }),
            Action<ObvobexGuiActionSetCameraOn>(a => { a.set = ActionOnOff.Off; a.camera = cam; }),
            Action<ObvobexGuiActionSetCullingMask>(a => { a.actionCamera = cam; a.cullingMask = 5; }),
            Action<ObvobexGuiActionSetLayer>(a => { a.target = go; a.Layer = 8; }));
        Assert.False(mb.enabled || mb2.enabled || other.activeSelf);
        Assert.False(renderer.enabled || childRenderer.enabled || collider.enabled || cam.enabled);
        Assert.Equal(5, cam.cullingMask);
        Assert.Equal(8, child.layer);

        // With setEnable true, mb is turned on. The ACCESS variant, given only the component,
        // turns it back off.
        Run(go, Action<ObvobexGuiAction_ActivateComponent>(a => { a.component = mb; a.setEnable = true; }));
        Assert.True(mb.enabled);
        RunAccess(go, Access<ObvobexGuiAction_ActivateComponent_1>(go, a => a.component = mb));
        Assert.False(mb.enabled);

        // A copy placed under its parent, destroyed by the next trigger; destroying a Transform takes its GameObject.
        var source = new GameObject("Source");
        var spawn = Action<ObvobexGuiActionInstantiate>(a => { a.source = source; a.parentTo = go.transform; a.localPosition = new Vector3(1, 2, 3); a.destroyByNextEvent = true; });
        Run(go, spawn);
        Transform clone = go.transform.Find("Source(Clone)");
        Assert.Equal(new Vector3(1, 2, 3), clone.localPosition);
        // The second run of the same action destroys the clone of the first; clone still refers to
        // that first copy.
        Run(go, spawn);
        Run(go, Action<ObvobexGuiActionDestroy>(a => a.target = child.transform));
        // Unity destroys objects at the end of the frame, so the step must come before the checks;
        // destroyed objects then compare equal to null.
        Player.Step();
        Assert.True(clone == null && child == null);
    }
    [Fact]
    public void StateMessageCounterAndControlActionsSetStatesAndReachTheirReceivers()
    {
        // Log-level messages are collected as well, for the anchor-drag check below.
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
        var go = new GameObject("Obj");
        // The second action waits for the end of the frame, so MUSIC_ON is still off right after
        // the run and is on after one step.
        Run(go, Action<ObvobexGuiActionSetFSMState>(a => a.state = FSMStates.SOUND_ON),
            Action<ObvobexGuiActionSetFSMState>(a => { a.state = FSMStates.MUSIC_ON; a.waitForEndOfFrame = true; }));
        Assert.True(FSMCore.GetStateCondition(FSMStates.SOUND_ON));
        Assert.False(FSMCore.GetStateCondition(FSMStates.MUSIC_ON));
        Player.Step();
        Assert.True(FSMCore.GetStateCondition(FSMStates.MUSIC_ON));

        // The revolver turns on the next state each time and skips one that is on already.
        var revolver = Action<ObvobexGuiActionFSMStateRevolver>(a => a.states = new[] { FSMStates.Dialog_OnScreen, FSMStates.Dialog_OffScreen });
        var seen = new List<bool>();
        for (int i = 0; i < 3; i++)
        {
            Run(go, revolver);
            seen.Add(FSMCore.GetStateCondition(FSMStates.Dialog_OnScreen));
        }
        FSMCore.SetStateOn(FSMStates.Dialog_OffScreen, this);
        Run(go, revolver); // its turn is Dialog_OffScreen, on already: skipped
        seen.Add(FSMCore.GetStateCondition(FSMStates.Dialog_OnScreen));
        Run(go, revolver);
        seen.Add(FSMCore.GetStateCondition(FSMStates.Dialog_OnScreen));
        // Runs one to three turn Dialog_OnScreen on, off, on. After OffScreen is set by hand and
        // the fourth run skips its turn, OnScreen reads false, and the fifth run turns it on
        // again.
        Assert.Equal(new[] { true, false, true, false, true }, seen);

        // Unity messages reach the targets' children only when broadcast.
        var child = new GameObject("Child");
        child.transform.parent = go.transform;
        Receiver receiver = child.AddComponent<Receiver>();
        // The first action sends Ping to go only, where no Receiver sits. The broadcast reaches
        // the child, so the child counts one call.
        Run(go, Action<ObvobexGuiActionSendUnityMessage>(a => { a.message = "Ping"; a.targets = new[] { go }; }),
            Action<ObvobexGuiActionSendUnityMessage>(a => { a.message = "Ping"; a.targets = new[] { go }; a.messageType = ObvobexGuiActionSendUnityMessage.UnityMessageType.BroadcastMessage; }));
        Assert.Equal(1, receiver.calls);

        // A counter of order 0 fires its target once; of order 1, on every (count + 1)th trigger.
        var target = new GameObject("Target");
        Handler<ObvobexGuiOnRelease>(target, Send(Click));
        ObvobexGUIEventHandler targetHandler = target.GetComponent<ObvobexGuiOnRelease>();
        var once = Action<ObvobexGuiActionCounter>(a => a.targetHandler = targetHandler);
        var third = Action<ObvobexGuiActionCounter>(a => { a.targetHandler = targetHandler; a.count = 2; a.order = 1; });
        var once1 = Access<ObvobexGuiActionCounter_1>(go, a => a.targetHandler = targetHandler);
        log.Clear();
        for (int i = 0; i < 6; i++)
        {
            Run(go, once, third);
            RunAccess(go, once1);
        }
        // Over six triggers, the order-0 counter fires once, and the order-1 counter with count 2
        // fires on triggers 3 and 6. The ACCESS order-0 counter fires once more, so 1 + 2 + 1 = 4
        // messages.
        Assert.Equal(4, log.Count(m => m == "Achievement_None"));

        // The anchor drag tells the object's Vizio graph whether the drag left it.
        var anchor = new GameObject("Anchor");
        // The graph is set while the object is inactive, and then the object is activated. Its
        // debug-log block is wired to the ANCHOR/ON DRAG message, so after dropping lines that
        // start with "Drag ", the log holds the two dragExited values in run order.
        anchor.SetActive(false);
        anchor.AddComponent<VizioComponent>().graph = "<graph><block id='drag' type='Obvobex.Vizio.UnityEngineBlocks.DebugLogDo'/>"
            + "<on message='ANCHOR/ON DRAG' to='drag.In' args='drag.messageIn'/></graph>";
        anchor.SetActive(true);
        log.Clear();
        Run(anchor, Action<ObvobexGuiActionAnchorDrag>(a => a.dragExited = true));
        RunAccess(anchor, Access<ObvobexGuiActionAnchorDrag_1>(anchor, a => a.dragExited = false));
        Assert.Equal(new[] { "True", "False" }, log.Where(m => !m.StartsWith("Drag ")));

        // Revert control flips its two renderers and the RevertControl state, and keeps it in the prefs.
        var control = new GameObject("Control");
        MeshRenderer on = new GameObject("On").AddComponent<MeshRenderer>(), off = new GameObject("Off").AddComponent<MeshRenderer>();
        Run(control, Action<ObvobexGuiAction_RevertControl>(a => { a.rendererOn = on; a.rendererOff = off; }));
        Assert.True(on.enabled && !off.enabled && FSMCore.GetStateCondition(FSMStates.RevertControl_ON));
        // The state is stored in PlayerPrefs under shipInverseState as the enum's integer. The
        // ACCESS variant writes the ACCESS enum's value for RevertControl_OFF.
        Assert.Equal((int)FSMStates.RevertControl_ON, PlayerPrefs.GetInt("shipInverseState"));
        RunAccess(control, Access<ObvobexGuiAction_RevertControl_1>(control, a => { a.rendererOn = on; a.rendererOff = off; }));
        Assert.True(!on.enabled && off.enabled && FSMCore.GetStateCondition(FSMStates.RevertControl_OFF));
        Assert.Equal((int)ACCESS.FSM.FSMStates.RevertControl_OFF, PlayerPrefs.GetInt("shipInverseState"));
    }
    /// <summary>
    /// Physics and Application settings outlast the test, so they are set to known values first and
    /// put back at the end.
    /// </summary>
    [Fact]
    public void BodyTimeAndApplicationActionsSetTheirValues()
    {
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
        Physics.solverIterationCount = 6;
        Application.targetFrameRate = -1;
        var go = new GameObject("Body");
        Rigidbody body = go.AddComponent<Rigidbody>();
        Run(go, Action<ObvobexGuiActionSetIsKinematic>(a => { a.body = body; a.isKinematic = true; }));
        Assert.True(body.isKinematic);
        // After the step the body is neither kinematic nor using gravity, and its y velocity
        // equals the 10 given as a velocity change.
        Run(go, Action<ObvobexGuiActionWakeUp>(a => a.rigidbody = body),
            Action<ObvobexGuiAction_AddForce>(a => { a.body = body; a.force = new Vector3(0, 10, 0); a.forceMode = ForceMode.VelocityChange; }));
        Player.Step();
        Assert.False(body.isKinematic || body.useGravity);
        Assert.Equal(10f, body.velocity.y, 3);
        var turned = new GameObject("Turned").AddComponent<Rigidbody>();
        turned.useGravity = false;
        turned.transform.position = new Vector3(10, 0, 0);
        turned.transform.rotation = Quaternion.Euler(0, 90, 0);
        Run(go, Action<ObvobexGuiAction_AddForce>(a => { a.body = turned; a.force = new Vector3(1, 0, 0); a.localForce = true; a.forceMode = ForceMode.VelocityChange; }));
        Player.Step();
        Assert.True(Vector3.Distance(new Vector3(0, 0, -1), turned.velocity) < 0.001f); // the local x axis of a body turned 90 degrees

        // Actions left at their defaults still act: the frame-rate action sets 30, and the URL
        // action's call shows up as a log line just before "logged".
        Run(go, Action<ObvobexGuiActionSetSolverIterationCount>(a => a.solverIterationCount = 12), Action<ObvobexGuiActionSetTimeScale>(a => a.time = 0.5f),
            Action<ObvobexGuiActionSetFrameRate>(), Action<ObvobexGuiActionOpenUrl>(), Action<ObvobexGuiActionDebugLog>(a => a.logText = "logged"));
        Assert.Equal(12, Physics.solverIterationCount);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(new[] { "Application.OpenURL: www.mygame.com", "logged" }, log.TakeLast(2));
        // Resetting to -1 means the 30 checked next can only come from the ACCESS frame-rate
        // action.
        Application.targetFrameRate = -1;
        RunAccess(go, Access<ObvobexGuiActionSetSolverIterationCount_1>(go, a => a.solverIterationCount = 4), Access<ObvobexGuiActionSetFrameRate_1>(go, a => { }));
        Assert.Equal(4, Physics.solverIterationCount);
        Assert.Equal(30, Application.targetFrameRate);

        // Rotation per second runs in the GUI's time scale.
        var spin = Action<ObvobexGuiAction_RotatePerSecond>(a => a.angles = new Vector3(0, 90, 0));
        // At GUI time scale 0 the spin turns nothing. At 2 it turns 90 × 2 = 180 degrees per
        // second, so one run adds 180 × deltaTime around y.
        Run(go, Action<ObvobexGuiActionSet_GUI_TimeScale>(a => a.timeScale = 0f), spin);
        Assert.Equal(0f, ObvobexGUIEventHandler.TimeScale);
        Assert.Equal(Quaternion.identity, go.transform.rotation);
        Run(go, Action<ObvobexGuiActionSet_GUI_TimeScale>(a => a.timeScale = 2f), spin);
        Assert.Equal(180f * Time.deltaTime, go.transform.eulerAngles.y, 3);
        Physics.solverIterationCount = 6;
        Application.targetFrameRate = -1;
    }
    [Fact]
    public void AnimationColourTransformMaterialAndSoundActionsPlayTheirEffects()
    {
        var go = new GameObject("Anim");
        Animation anim = go.AddComponent<Animation>();
        var clip = new AnimationClip { name = "run", wrapMode = WrapMode.Loop };
        anim.clip = clip;
        var child = new GameObject("Child");
        child.transform.parent = go.transform;
        Animation childAnim = child.AddComponent<Animation>();
        childAnim.AddClip(clip, "run");
        childAnim.Play("run");

        // Run plays the clip through the handler's coroutine; Pause and Continue keep its time.
        var run = Action<ObvobexGuiActionAnimation>(a => a.animationClip = clip);
        // After ten frames the clip is playing, and the action still reports inAction.
        Run(go, run);
        Player.Step(10);
        Assert.True(anim.IsPlaying("run") && run.inAction);
        // The time is saved so that Continue, ten frames after Pause, can be checked to resume
        // where Pause left off.
        float time = anim["run"].time;
        Run(go, Action<ObvobexGuiActionAnimation>(a => a.type = ActionAnimationType.Pause));
        Assert.False(anim.isPlaying);
        Player.Step(10);
        Run(go, Action<ObvobexGuiActionAnimation>(a => a.type = ActionAnimationType.Continue));
        Assert.True(anim.isPlaying);
        Assert.Equal(time, anim["run"].time, 3);
        Run(go, Action<ObvobexGuiActionAnimation>(a => a.type = ActionAnimationType.Stop));
        Assert.False(anim.isPlaying);
        // Stopping all animations also reaches the child's clip, which was started on its own.
        Run(go, Action<ObvobexGuiActionStopAllAnimations>());
        Assert.False(childAnim.isPlaying);

        // The colour and the transform go from one end to the other in the given time.
        var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        var material = new Material(Shader.Find("Diffuse"));
        var fade = Action<ObvobexGuiActionSetColorRGBA>(a => { a.material = material; a.from = Color.red; a.to = Color.blue; a.transformationCurve = curve; });
        BoxCollider collider = go.AddComponent<BoxCollider>();
        var move = Action<ObvobexGuiActionSetTransformation>(a => { a.to = new Vector3(10, 0, 0); a.transformationCurve = curve; });
        // Both actions run together. Halfway, after 0.5 s, the red channel lies strictly between
        // its ends, and the collider on the moving object is off. A second later both are done:
        // the colour is blue, the object sits at (10, 0, 0), and the collider is back on.
        Run(go, fade, move);
        Run(0.5f);
        Assert.True(fade.inAction && material.color.r > 0f && material.color.r < 1f);
        Assert.False(collider.enabled);
        Run(1f);
        Assert.False(fade.inAction || move.inAction);
        Assert.Equal(Color.blue, material.color);
        Assert.Equal(new Vector3(10, 0, 0), go.transform.localPosition);
        Assert.True(collider.enabled);
        // With transformationTime 0 the scale is set at once, with no step needed.
        Run(go, Action<ObvobexGuiActionSetTransformation>(a => { a.transformationType = ActionTransformationType.Scale; a.to = new Vector3(2, 2, 2); a.transformationTime = 0f; a.transformationCurve = curve; }));
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);

        // Materials: every mesh renderer of the scene, or the listed renderers.
        MeshRenderer r1 = new GameObject("R1").AddComponent<MeshRenderer>(), r2 = new GameObject("R2").AddComponent<MeshRenderer>();
        Material m1 = new Material(material), m2 = new Material(material);
        // Without a renderer list, both scene renderers get m1; the ACCESS variant then gives both
        // m2.
        Run(go, Action<ObvobexGuiActionSetMaterial>(a => a.mat = m1));
        Assert.True(r1.sharedMaterial == m1 && r2.sharedMaterial == m1);
        RunAccess(go, Access<ObvobexGuiActionSetMaterial_1>(go, a => a.mat = m2));
        Assert.True(r1.sharedMaterial == m2 && r2.sharedMaterial == m2);
        Run(go, Action<ObvobexGuiActionSetSharedMaterial>(a => { a.material = m1; a.renderers = new Renderer[] { r1 }; }));
        // The null entry must be passed over. r1 keeps m1, and r2 gets the first material.
        RunAccess(go, Access<ObvobexGuiActionSetSharedMaterial_1>(go, a => { a.material = material; a.renderers = new Renderer[] { r2, null }; }));
        Assert.True(r1.sharedMaterial == m1 && r2.sharedMaterial == material);

        // Sound: play the clip, then toggle and stop.
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.loop = true; // the clip is empty
        var beep = new AudioClip();
        var toggle = Action<ObvobexGuiAction_Sound>(a => { a.type = ActionSoundType.PingPong; a.audioClip = beep; });
        // With one clip in randomSounds, that clip is the one chosen, and it plays on go's
        // AudioSource.
        Run(go, Action<ObvobexGuiAction_Sound>(a => a.randomSounds = new[] { beep }));
        Assert.True(audio.clip == beep && audio.isPlaying);
        // PingPong stops the playing source, and the next run starts it again.
        Run(go, toggle);
        Assert.False(audio.isPlaying);
        Run(go, toggle);
        Assert.True(audio.isPlaying);
        Run(go, Action<ObvobexGuiAction_Sound>(a => a.type = ActionSoundType.Stop));
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void SoundActionsShowTheAudioSettingsAsStatesAndTheSoundButtonTogglesThem()
    {
        var go = new GameObject("Sound");
        // CheckSoundAndMusicState copies the audio settings into states: sound off and music on
        // give SOUND_OFF and MUSIC_ON. After the swap, the ACCESS variant gives SOUND_ON and
        // MUSIC_OFF.
        UIMessages.AudioSetting.OnSoundOn(false);
        UIMessages.AudioSetting.OnMusicOn(true);
        Run(go, Action<ObvobexGuiActionCheckSoundAndMusicState>());
        Assert.True(FSMCore.GetStateCondition(FSMStates.SOUND_OFF) && FSMCore.GetStateCondition(FSMStates.MUSIC_ON));
        UIMessages.AudioSetting.OnSoundOn(true);
        UIMessages.AudioSetting.OnMusicOn(false);
        RunAccess(go, Access<ObvobexGuiActionCheckSoundAndMusicState_1>(go, a => { }));
        Assert.True(FSMCore.GetStateCondition(FSMStates.SOUND_ON) && FSMCore.GetStateCondition(FSMStates.MUSIC_OFF));

        // With sound off the button first hides its "on" renderer, so the first tap turns sound on;
        // each tap flips the renderers, the setting and the state and sends the button's message.
        MeshRenderer on = new GameObject("On").AddComponent<MeshRenderer>(), off = new GameObject("Off").AddComponent<MeshRenderer>();
        UIMessages.AudioSetting.OnSoundOn(false);
        var button = Action<ObvobexGuiAction_SoundButton>(a => { a.rendererOn = on; a.rendererOff = off; a.soundMessage = Click; });
        // Registers the listener for the button's message, so each run logs it.
        Send(Click);
        Run(go, button);
        Assert.True(on.enabled && !off.enabled && UIMessages.AudioSetting.sound && FSMCore.GetStateCondition(FSMStates.SOUND_ON));
        Run(go, button);
        Assert.True(!on.enabled && off.enabled && !UIMessages.AudioSetting.sound && FSMCore.GetStateCondition(FSMStates.SOUND_OFF));
        // Turning sound off stores 0 under "Sound On"; passing the default 1 makes a missing key
        // fail the check.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound On", 1));
        Assert.Equal(new[] { "Achievement_None", "Achievement_None" }, log);

        // At the end of the frame of its first run the button sets the state the setting holds then.
        Player.Step();
        on.enabled = true;
        off.enabled = false;
        UIMessages.AudioSetting.OnSoundOn(true);
        var go1 = new GameObject("Sound1");
        // With sound on, one run of the ACCESS variant turns it off and sends a third message.
        RunAccess(go1, Access<ObvobexGuiAction_SoundButton_1>(go1, a => { a.rendererOn = on; a.rendererOff = off; a.soundMessage = Click; }));
        Assert.True(!on.enabled && off.enabled && !UIMessages.AudioSetting.sound && FSMCore.GetStateCondition(FSMStates.SOUND_OFF));
        Assert.Equal(3, log.Count);
        UIMessages.AudioSetting.OnSoundOn(true); // set elsewhere in the same frame
        Player.Step();
        // At the end of the frame the state is set from the setting as it stands then, so SOUND_ON
        // replaces the SOUND_OFF the run had set.
        Assert.True(FSMCore.GetStateCondition(FSMStates.SOUND_ON));
    }
}
