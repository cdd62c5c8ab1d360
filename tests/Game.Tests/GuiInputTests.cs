// GUI input in both frameworks: the ACCESS drag stop, the Obvobex timer and add-rigidbody
// actions, taps after a scene load, and text entry (typing, the cursor, Enter).
using System;
using System.Collections.Generic;
using ACCESS.Message;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.MonoBehaviours;
using UnityEngine;
using Xunit;
using Fill = AccessLayoutScript.Fill;
using AlignH = AccessLayoutScript.AlignHorizontal;
using AlignV = AccessLayoutScript.AlignVertical;
using FSMCore = ACCESS.FSM.FSMCore;
using FSMStates = ACCESS.FSM.FSMStates;
using Name = Obvobex.AGUI.Message.Name;
using OManager = Obvobex.AGUI.Message.Manager;
using Object = UnityEngine.Object;

public class GuiInputTests : PlayerTest
{
    /// <summary>
    /// Screen (600, 400) is the world origin here, so the 100-unit button covers screen x 550..650
    /// and y 350..450, while x 1000 lands at world 400, far off it. A press that ends off the
    /// button must not click, and neither must a press that only ends on it. Only the final Tap,
    /// pressed and released at (600, 400), logs one message.
    /// </summary>
    [Fact]
    public void AnObvobexClickNeedsThePressToStartOnTheButton()
    {
        Cameras();
        // The button stays inactive until its click handler and action are in place, and the step
        // after activation lets it start before any input arrives.
        GameObject button = Button<ObvobexGuiBase>();
        Obvobex<ObvobexGuiOnClick>(button, ObvobexSend(Name.Achievement_New));
        button.SetActive(true);
        Player.Step();

        // Each phase is given both as a touch and as mouse button 0 (the third argument), because
        // the host mirrors a touch on the mouse. The release passes no button.
        Player.SetTouches(Player.Touch(0, 600, 400, TouchPhase.Began)); // pressed on the button,
        Player.SetMouse(600, 400, 0);
        Player.Step();
        Player.SetTouches(Player.Touch(0, 1000, 400, TouchPhase.Ended)); // released off it
        Player.SetMouse(1000, 400);
        Player.Step();
        Player.SetTouches(Player.Touch(0, 1000, 400, TouchPhase.Began)); // pressed off it,
        Player.SetMouse(1000, 400, 0);
        Player.Step();
        Player.SetTouches(Player.Touch(0, 600, 400, TouchPhase.Ended));  // released on it
        Player.SetMouse(600, 400);
        Player.Step();
        // A frame with no touches ends the sequence, so the Tap below starts from a clean state.
        Player.SetTouches();
        Player.Step();
        Assert.Empty(log);

        Tap(600, 400);
        Assert.Equal(new[] { "Achievement_New" }, log);
    }

    /// <summary>
    /// Counts the OnMouseDown calls that reach its own object.
    /// </summary>
    public class Toucher : MonoBehaviour
    {
        public int downs;
        void OnMouseDown() { downs++; }
    }

    /// <summary>
    /// Buttons at world x -200 and 200 sit under screen x 400 and 800, so each finger begins on one
    /// button. A count of exactly one on each shows that each touch reached its own object and not
    /// the other.
    /// </summary>
    [Fact]
    public void TheObvobexGuiCameraSendsMouseDownForEachTouchOnItsOwnObject()
    {
        Cameras();
        GameObject left = Button<Toucher>(-200), right = Button<Toucher>(200);
        left.SetActive(true);
        right.SetActive(true);
        Player.Step();

        Player.SetTouches(Player.Touch(0, 400, 400, TouchPhase.Began), Player.Touch(1, 800, 400, TouchPhase.Began));
        Player.Step();
        Assert.Equal(1, left.GetComponent<Toucher>().downs);
        Assert.Equal(1, right.GetComponent<Toucher>().downs);
    }

    /// <summary>
    /// Message names heard, in order, filled by the listeners that AccessSend, ObvobexSend and the
    /// scene-load test register.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It drops the
    /// listeners and FSM states left by the test before, which would otherwise carry into this one.
    /// </summary>
    public GuiInputTests()
    {
        OManager.ClearListeners(); // clears both buses
        FSMCore.IsActive(FSMStates.NONE);
        FSMCore.ClearAllStates();
    }

    // ---- Buttons: orthographic GUI cameras, one pixel one unit, the screen's centre at the origin ----

    static void Cameras()
    {
        // With orthographicSize 400 the camera shows 800 units vertically, one unit per pixel on
        // the host's screen. Both framework cameras sit on this one object, so it serves ACCESS
        // and Obvobex buttons alike.
        var go = new GameObject("GuiCamera");
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        go.transform.position = new Vector3(0, 0, -10);
        go.AddComponent<AccessGuiCamera>();
        go.AddComponent<ObvobexGuiCamera>();
        // Kept across loads so that taps still reach the buttons after the scene load in the
        // resetter test.
        Object.DontDestroyOnLoad(go);
    }

    // An inactive button 100 px square, x px right of the screen's centre, with the pointer base T.
    static GameObject Button<T>(float x = 0) where T : Component
    {
        // The button stays inactive until the caller has added its handlers. Its 100-unit collider
        // centred on world x covers screen x from 550 + x to 650 + x; for x = -200 that is
        // 350..450.
        var go = new GameObject("Button");
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// ACCESS actions are components, so the send action goes onto the handler's own object and
    /// into its list. The listener sits on the ACCESS bus (Manager from ACCESS.Message) and logs
    /// the message's name, computed once into s.
    /// </summary>
    void AccessSend(AccessEventHandler handler, MessageName message)
    {
        var send = handler.gameObject.AddComponent<AccessActionSendMessage>();
        send.message = message;
        handler.actions.Add(send);
        string s = message.ToString();
        Manager.MessageRegister(this, s, () => log.Add(s));
    }

    /// <summary>
    /// Obvobex actions are ScriptableObjects, not components, so they are only appended to the new
    /// handler's list.
    /// </summary>
    T Obvobex<T>(GameObject go, params ObvobexGUIActionBase[] actions) where T : ObvobexGUIEventHandler
    {
        T handler = go.AddComponent<T>();
        handler.actions.AddRange(actions);
        return handler;
    }

    /// <summary>
    /// Registers on the Obvobex bus (OManager), which the constructor clears along with the ACCESS
    /// one, and returns an unattached action for the caller's handler.
    /// </summary>
    ObvobexGuiActionSendMessage ObvobexSend(Name name)
    {
        var send = ScriptableObject.CreateInstance<ObvobexGuiActionSendMessage>();
        send.message = name;
        OManager.MessageRegister(this, name.ToString(), () => log.Add(name.ToString()));
        return send;
    }

    // A tap as the host gives it: the touch and, mirrored, the mouse button.
    static void Tap(float x, float y)
    {
        Player.SetTouches(Player.Touch(0, x, y, TouchPhase.Began));
        Player.SetMouse(x, y, 0);
        Player.Step();
        Player.SetTouches(Player.Touch(0, x, y, TouchPhase.Ended));
        Player.SetMouse(x, y);
        Player.Step();
        // The empty frame after the release keeps one tap's ended touch from running into the next
        // tap.
        Player.SetTouches();
        Player.Step();
    }

    /// <summary>
    /// The press at screen x 600 begins on the button, and moving to 800 (world 200) leaves it
    /// while button 0 stays down. Two messages are logged while the button is held. The count stays
    /// at 2 through the three frames after the release, so letting go off the object ends its drag
    /// actions, and the FSM then reports DragDisable where it reported DragEnable.
    /// </summary>
    [Fact]
    public void ADragReleasedOffItsAccessObjectStopsItsDragActionsAndSetsDragDisable()
    {
        Cameras();
        GameObject button = Button<AccessBase>();
        AccessSend(button.AddComponent<AccessOnMouseDrag>(), MessageName.Click_HelpButton);
        button.SetActive(true);
        Player.Step();

        Player.SetMouse(600, 400, 0);
        Player.Step();
        Player.SetMouse(800, 400, 0); // dragged off the button, still held
        Player.Step(2);
        Assert.Equal(2, log.Count);
        Assert.True(FSMCore.IsActive(FSMStates.Mouse_Mobile_OnDragEnable));

        Player.SetMouse(800, 400);
        Player.Step(3);
        Assert.Equal(2, log.Count);
        Assert.True(FSMCore.IsActive(FSMStates.Mouse_Mobile_OnDragDisable));
    }

    /// <summary>
    /// The click handler's action only starts a 0.5 s timer, and the timer handler on the same
    /// object sends the message. Nothing is logged right after two taps. After Run(0.5f) there are
    /// two entries, one for each start, so a second start does not replace the first.
    /// </summary>
    [Fact]
    public void AnObvobexSetTimerFiresTheTimerHandlerAfterItsDelayOnceForEachStart()
    {
        Cameras();
        GameObject button = Button<ObvobexGuiBase>();
        var timer = ScriptableObject.CreateInstance<ObvobexGuiActionSetTimer>();
        timer.time = 0.5f;
        Obvobex<ObvobexGuiOnClick>(button, timer);
        Obvobex<ObvobexGuiOnTimer>(button, ObvobexSend(Name.Achievement_New));
        button.SetActive(true);
        Player.Step();

        Tap(600, 400);
        Tap(600, 400);
        Assert.Empty(log);
        Run(0.5f);
        Assert.Equal(new[] { "Achievement_New", "Achievement_New" }, log);
    }

    /// <summary>
    /// SerializeActions stores the click action's settings on the prefab's handler, and Instantiate
    /// builds the copy from the prefab. The tap reaches the copy, which gains a Rigidbody with mass
    /// 3, drag 2, kinematic and frozen rotation, while the prefab itself stays without one.
    /// </summary>
    [Fact]
    public void AnObvobexAddRigidBodyKeptInAPrefabGivesTheCopyABodyWithItsSettings()
    {
        Cameras();
        GameObject prefab = Player.Prefab("Crate");
        prefab.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        prefab.AddComponent<ObvobexGuiBase>();
        var add = ScriptableObject.CreateInstance<ObvobexGuiAction_AddRigidBody>();
        add.mass = 3; add.drag = 2; add.isKinematic = true; add.constraints = RigidbodyConstraints.FreezeRotation;
        Obvobex<ObvobexGuiOnClick>(prefab, add).SerializeActions();
        var copy = (GameObject)Object.Instantiate(prefab);
        Player.Step();

        Tap(600, 400);
        Rigidbody body = copy.GetComponent<Rigidbody>();
        Assert.True(body.mass == 3 && body.drag == 2 && body.isKinematic && body.constraints == RigidbodyConstraints.FreezeRotation);
        Assert.Null(prefab.GetComponent<Rigidbody>());
    }

    /// <summary>
    /// One button per framework, each under its own root that carries that framework's resetter and
    /// is kept across the load. After the load and two frames, the test's listeners are registered
    /// again. Taps at screen x 400 and 800 hit the Obvobex button at world -200 and the ACCESS
    /// button at 200, and exactly one entry each shows that subscribing again after the load did
    /// not double any click action.
    /// </summary>
    [Fact]
    public void AfterALoadWithResetGuiSubscribesOneTapRunsEachClickActionOnceInBothFrameworks()
    {
        Player.RegisterScene(1, "Next", () => { });
        Cameras();
        GameObject agui = Button<ObvobexGuiBase>(-200);
        Obvobex<ObvobexGuiOnClick>(agui, ObvobexSend(Name.Achievement_None));
        GameObject access = Button<AccessBase>(200);
        AccessSend(access.AddComponent<AccessOnClick>(), MessageName.Click_Play);
        foreach (GameObject button in new[] { agui, access })
        {
            var root = new GameObject("Gui");
            // ResetGuiSubscribes goes with the Obvobex button and ResetGuiSubscribes_1 with the
            // ACCESS one.
            root.AddComponent(button == agui ? typeof(ResetGuiSubscribes) : typeof(ResetGuiSubscribes_1));
            button.transform.parent = root.transform;
            button.SetActive(true);
            // Keeping the root keeps its child button through the load as well.
            Object.DontDestroyOnLoad(root);
        }
        Player.Step();

        SceneManager.Instance.LoadLevel("Next"); // clears the buses; the resetters subscribe their GUI again
        Player.Step(2);
        log.Clear(); // the load took this test's listeners too
        // The listeners go back on after the two frames, because the load cleared the buses.
        OManager.MessageRegister(this, "Achievement_None", () => log.Add("Achievement_None"));
        Manager.MessageRegister(this, "Click_Play", () => log.Add("Click_Play"));
        Tap(400, 400);
        Tap(800, 400);
        Assert.Equal(new[] { "Achievement_None", "Click_Play" }, log);
    }

    // ---- Text entry ----

    Camera cam;

    // The ACCESS GUI as a scene holds it: its camera, the fonts and atlases, and the inactive root.
    AccessGUIScript AccessGui(GUISkin skin)
    {
        // The camera goes into the shared cam field, which Span uses to turn glyph vertices into
        // screen x. The resources object is configured while inactive and then activated. The GUI
        // root is returned inactive so callers can add their widgets before it starts.
        var camGo = new GameObject("GuiCamera");
        cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<AccessGuiCamera>();
        var res = new GameObject("GuiResources");
        res.SetActive(false);
        AccessFontsScript fonts = res.AddComponent<AccessFontsScript>();
        fonts.fontMaterial = AccessWidgetTests.Mat();
        fonts.fonts.Add(new AccessBmFont.FontData { name = "normal", texture = new Texture2D(64, 64), infoFile = Player.TextAsset("normal", AccessWidgetTests.FontXml()) });
        res.AddComponent<AccessGUIAtlasesScript>().atlasMaterial = AccessWidgetTests.Mat();
        res.SetActive(true);
        var go = new GameObject("GUI");
        go.SetActive(false);
        AccessGUIScript gui = go.AddComponent<AccessGUIScript>();
        gui.guiCamera = cam;
        gui.skin = skin;
        gui.fonts = fonts;
        gui.guiAtlases = res.GetComponent<AccessGUIAtlasesScript>();
        gui.fill = Fill.ALL;
        gui.material = AccessWidgetTests.Mat();
        return gui;
    }

    // The screen x range of a text's glyphs.
    Vector2 Span(Component text)
    {
        // Starting at (MaxValue, MinValue) lets the first vertex set both ends; with no vertices
        // that pair comes back unchanged. Each x is rounded so spans compare as whole pixels.
        Vector2 span = new Vector2(float.MaxValue, float.MinValue);
        foreach (Vector3 v in text.GetComponent<MeshFilter>().sharedMesh.vertices)
        {
            float x = Mathf.Round(cam.WorldToScreenPoint(text.transform.TransformPoint(v)).x);
            span = new Vector2(Mathf.Min(span.x, x), Mathf.Max(span.y, x));
        }
        return span;
    }

    // A 300x40 text field, x 450..750, centred on y, holding an input with "ab" aligned as given.
    static AccessTextInputScript Field(AccessGUIScript gui, float y, AlignH align)
    {
        // spacingTop counts down from the field's top alignment: y = 600 gives 180, and y = 200
        // gives 580.
        AccessTextFieldScript field = AccessWidgetTests.Node<AccessTextFieldScript>(gui, "Field", n =>
        {
            n.width = 300; n.height = 40; n.addCollider = true;
            n.alignHorizontal = AlignH.CENTER; n.alignVertical = AlignV.TOP; n.spacingTop = 780 - y;
        });
        // The input fills the field, with size 20 in fixed units rather than percents.
        return AccessWidgetTests.Node<AccessTextInputScript>(field, "Input", n => { n.usePercents = false; n.size = 20; n.text = "ab"; n.fill = Fill.ALL; n.textAlignHorizontal = align; });
    }

    /// <summary>
    /// Left-aligned "ab" covers 451..469. After typing "abcd" the left edge stays at 451 and the
    /// right moves to 489, two more glyphs 10 px apart, and a click at 452, on the first glyph,
    /// puts the cursor at 0. The right-aligned "ab" ends at 749, inside the field's right edge at
    /// 750. Thirty-six glyphs at 10 px take 360 px, more than the field's 300, so the text is
    /// shifted until its start sits at 451, where the cursor is.
    /// </summary>
    [Fact]
    public void TypingKeepsTheTextWhereItsAlignmentPutsItWithTheCursorInViewAndClicksPlaceTheCursor()
    {
        AccessGUIScript gui = AccessGui(ScriptableObject.CreateInstance<GUISkin>());
        AccessTextInputScript left = Field(gui, 600, AlignH.LEFT), right = Field(gui, 200, AlignH.RIGHT);
        gui.gameObject.SetActive(true);
        Player.Step();
        Assert.Equal(new Vector2(451, 469), Span(left));

        AccessHandlerTests.Click(470, 600);
        Player.Keyboard.text = "abcd";
        Player.Step();
        Assert.Equal(new Vector2(451, 489), Span(left)); // grown to the right only
        AccessHandlerTests.Click(452, 600);
        Assert.Equal(0, left.Cursor);

        // Right-aligned text longer than its field shifts right to show the cursor at its start.
        Assert.Equal(new Vector2(731, 749), Span(right));
        AccessHandlerTests.Click(732, 200);
        Assert.Equal(0, right.Cursor);
        Player.Keyboard.text = "abcdabcdabcdabcdabcdabcdabcdabcdabcd"; // 360 px
        Player.Step();
        Assert.Equal(451, Span(right).x);
    }

    /// <summary>
    /// The combobox's input sends Click_Chat on Enter. A click at (100, 780) starts editing there.
    /// Typing "cab" and closing the keyboard sends Enter exactly once, with the input as argument.
    /// The add-items mode then appends "cab" as item 2, selects it, and leaves the list active.
    /// </summary>
    [Fact]
    public void ClosingTheKeyboardSendsEnterAndAnEditableComboboxAddsTheItem()
    {
        AccessGUIScript gui = AccessGui(AccessWidgetTests.ListSkin());
        AccessComboboxScript combo = AccessWidgetTests.Node<AccessComboboxScript>(gui, "Combobox", n => { n.width = 300; n.height = 40; n.addCollider = true; n.mode = AccessComboboxScript.Mode.EDITABLE_ADD_ITEMS; });
        AccessTextInputScript input = AccessWidgetTests.Node<AccessTextInputScript>(combo, "Input", n => { n.usePercents = false; n.size = 20; n.fill = Fill.ALL; n.enterMessageName = MessageName.Click_Chat; });
        AccessWidgetTests.Node<AccessButtonScript>(combo, "Button", n => { n.width = 40; n.fill = Fill.Y; n.alignHorizontal = AlignH.RIGHT; n.addCollider = true; n.buttonDownMessageName = MessageName.Click_ShopButton; });
        AccessListScript list = AccessWidgetTests.List(combo, "a", "b");
        gui.gameObject.SetActive(true);
        var entered = new List<AccessTextInputScript>();
        // The typed overload receives the input that sent the message, so entered records which
        // input pressed Enter.
        Manager.MessageRegister<AccessTextInputScript>(this, MessageName.Click_Chat, entered.Add);
        Player.Step();

        AccessHandlerTests.Click(100, 780);
        Player.Keyboard.text = "cab";
        Player.Step();
        Player.CloseKeyboard();
        Player.Step(2);
        Assert.Equal(new[] { input }, entered);
        Assert.Equal(new[] { "a", "b", "cab" }, list.items);
        Assert.Equal(2, list.Selection);
        Assert.True(list.gameObject.activeSelf);
    }

    /// <summary>
    /// The Obvobex counterpart, with its own camera (orthographicSize 1) and fonts. The
    /// right-aligned text of the EDITABLE_EDIT_ITEMS combobox spans 164..198, left of the 30-unit
    /// button. Typing "ONES" moves only the left edge, 164 to 152, which is 12 px, the same advance
    /// as 240 px for twenty glyphs. The twenty-glyph text, wider than the field, is shifted to
    /// start at 0 where the cursor is. Enter then replaces the first item with the typed text.
    /// </summary>
    [Fact]
    public void AguiTypingKeepsTheTextInPlaceWithTheCursorInViewAndEnterEditsTheComboboxItem()
    {
        var camGo = new GameObject("GuiCamera");
        cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 1;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<ObvobexGuiCamera>();
        var root = new GameObject("GUI");
        root.SetActive(false);
        GUIScript gui = root.AddComponent<GUIScript>();
        gui.guiCamera = cam;
        gui.skin = AguiLayoutTests.ListSkin();
        AguiLayoutTests.Fonts(cam);
        ComboboxScript combo = AguiLayoutTests.Add<ComboboxScript>(root, "Combo");
        combo.width = 200; combo.height = 30; combo.addCollider = true; combo.mode = ComboboxScript.Mode.EDITABLE_EDIT_ITEMS;
        TextInputScript text = AguiLayoutTests.Add<TextInputScript>(combo.gameObject, "Text");
        text.usePercents = false; text.size = 20; text.fill = LayoutScript.Fill.ALL; text.enterMessageName = "Entered";
        text.textAlignHorizontal = LayoutScript.AlignHorizontal.RIGHT;
        ButtonScript button = AguiLayoutTests.Add<ButtonScript>(combo.gameObject, "Button");
        button.width = 30; button.fill = LayoutScript.Fill.Y; button.alignHorizontal = LayoutScript.AlignHorizontal.RIGHT;
        button.addCollider = true; button.buttonDownMessageName = "Open";
        ListScript list = AguiLayoutTests.List(combo.gameObject, "ONE", "TWO");
        root.SetActive(true);
        Player.Step();
        Assert.Equal(new Vector2(164, 198), Span(text));

        // A tap near the text's left end, at 166, places the cursor at 0.
        Tap(166, 785);
        Assert.Equal(0, text.Cursor);
        Player.Keyboard.text = "ONES";
        Player.Step();
        Assert.Equal(new Vector2(152, 198), Span(text)); // grown to the left only
        Player.Keyboard.text = "ONESONESONESONESONES"; // 240 px: shifted right to show the cursor at its start
        Player.Step();
        Assert.Equal(0, Span(text).x);
        Player.CloseKeyboard();
        Player.Step();
        Assert.Equal(new[] { "ONESONESONESONESONES", "TWO" }, list.items);
        Assert.True(list.gameObject.activeSelf);
    }
}
