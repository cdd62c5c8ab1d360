// The game's own Vizio blocks on the game's message buses, and game code sending
// MessageManager messages into graphs.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.Vizio.Runtime;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Runs Vizio graphs inside the simulated player and checks them against the game's message buses
/// in both directions. Graphs are built as XML by B and Log and hosted by Graph on a
/// VizioComponent. They are observed through the text their DebugLogDo blocks write to the Unity
/// log, collected in log, and through pin values read by Pin. Receiver tests call UIMessages
/// helpers and menu actions, sender tests trigger blocks with MessageManager.SendMsg and record the
/// bus, and game-code tests let components such as TwoFingersZoom or ShipBrain send their messages.
/// BrokenBlocks collects block failures and is checked to be empty or to hold one expected entry.
/// </summary>
public class VizioGameTests : PlayerTest
{
    /// <summary>
    /// Namespace prefix for the game's own blocks. Types without a dot get the UnityEngineBlocks
    /// prefix from B instead.
    /// </summary>
    const string R = "Obvobex.Vizio.Runtime.Blocks.";
    /// <summary>
    /// Text of every LogType.Log entry since the test began, which is where the DebugLogDo blocks'
    /// output arrives.
    /// </summary>
    readonly List<string> log = new List<string>();

    public VizioGameTests()
    {
        // Invariant culture makes floats and vectors format as 2.5 and (1.0, 2.0, 3.0) on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Broken-block reports and bus listeners are static and would otherwise carry over between
        // tests.
        BrokenBlocks.Blocks.Clear();
        Manager.ClearListeners();
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
    }

    // The graph host as a scene holds it: created inactive, fields set, then woken.
    static VizioComponent Graph(GameObject go, string xml, params Object[] references)
    {
        go.SetActive(false);
        VizioComponent graph = go.AddComponent<VizioComponent>();
        // The fragments are wrapped in one graph element. The references are what '@' pins point
        // to, so variableIn@0 uses the first one.
        graph.graph = "<graph>" + xml + "</graph>";
        graph.references = references;
        go.SetActive(true);
        return graph;
    }

    // A block with its pins and trigger links: "pin=constant", "pin@reference", "pin<block.pin", "Trigger>block.Entry".
    static string B(string id, string type, params string[] items)
    {
        // A type that contains a dot is taken as a full name; a bare one like DebugLogDo is
        // prefixed with the UnityEngineBlocks namespace.
        var xml = new StringBuilder($"<block id='{id}' type='{(type.Contains('.') ? type : "Obvobex.Vizio.UnityEngineBlocks." + type)}'>");
        foreach (string item in items)
        {
            // Markers are checked in the order >, <, @, then =, and only after the first
            // character. So 'Received>log.In' is a trigger, 'messageIn<fire.Power' a link and
            // 'TargetPoint=1,2,3' a constant.
            int i;
            if ((i = item.IndexOf('>')) > 0) xml.Append($"<trigger name='{item[..i]}' to='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('<')) > 0) xml.Append($"<pin name='{item[..i]}' from='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('@')) > 0) xml.Append($"<pin name='{item[..i]}' ref='{item[(i + 1)..]}'/>");
            else { i = item.IndexOf('='); xml.Append($"<pin name='{item[..i]}'>{item[(i + 1)..]}</pin>"); }
        }
        return xml.Append("</block>").ToString();
    }

    // A log block printing a pin of another block, or a constant.
    static string Log(string id, string what) { return B(id, "DebugLogDo", what.Contains('.') ? "messageIn<" + what : "messageIn=" + what); }

    static object Pin(VizioComponent graph, string path)
    {
        // The path is block.pin. The block is found by id in the component's private blocks
        // dictionary, and the pin as a public field holding a Variable, whose Value is returned.
        // For example, 'sightShot.index' reads field index of block sightShot.
        string[] p = path.Split('.');
        object block = ((IDictionary)typeof(VizioComponent).GetField("blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph))[p[0]];
        return ((Variable)block.GetType().GetField(p[1]).GetValue(block)).Value;
    }

    [Fact]
    public void ReceiverBlocksFireOnTheirGameMessageWithThePayloadOnTheirPinsUntilTheGraphIsDestroyed()
    {
        // A SendMessage action of the menu sends its message with the action itself as sender.
        var button = new GameObject("MenuButton");
        // Built inactive so the screen-loader action is already in the release handler's list when
        // it wakes.
        button.SetActive(false);
        var loader = ScriptableObject.CreateInstance<ObvobexGuiAction_ScreenLoader>();
        loader.loadScreen = ObvobexGuiAction_ScreenLoader.Screens.MainMenu;
        ObvobexGuiOnRelease release = button.AddComponent<ObvobexGuiOnRelease>();
        release.actions.Add(loader);
        button.SetActive(true);

        // Each receiver block links its Received or On/Off triggers, and custom0 where it has one,
        // to log blocks, so the log shows which fired and with what payload.
        VizioComponent g = Graph(new GameObject("graph"),
              B("fire", R + "UIIMessageOnShipFire", "Received>firePower.In", "custom0>fireCustom.In")
            + Log("firePower", "fire.Power") + Log("fireCustom", "fire custom")
            + B("sightShot", R + "UIIMessageOnShipSightShootCall", "Received>shotPoint.In")
            + Log("shotPoint", "sightShot.point")
            + B("sight", R + "UIIMessageOnShipSightShoot", "On>sightOn.In", "Off>sightOff.In")
            + Log("sightOn", "sight on") + Log("sightOff", "sight off")
            + B("bonusBalls", R + "UIIMessagesOnSightBonusBallsEnable", "Receive>bonusBallsLog.In")
            + Log("bonusBallsLog", "bonus balls")
            + B("score", R + "UIIMessageOnScoreOn", "On>scoreWin.In")
            + Log("scoreWin", "score.isPlayerWin")
            + B("button", R + "UIIMessageOnFireButtonDown", "Received>buttonLog.In", "custom0>buttonCustom.In")
            + Log("buttonLog", "fire button") + Log("buttonCustom", "fire button custom")
            + B("ball", R + "UIIMessageOnSetCannonBall", "Received>ballIndex.In")
            + Log("ballIndex", "ball.Index")
            + B("agui", R + "OnAGUIMessageBlock", "message=LoadMainMenu", "Received>aguiSender.In")
            + Log("aguiSender", "agui.senderGo"));

        UIMessages.Ship.OnShipFireCall(2.5f);
        UIMessages.Sight.SightShootCall(3, new Vector3(1, 2, 3), true);
        UIMessages.Sight.SightChangeStateCall(true);
        UIMessages.Sight.SightChangeStateCall(false);
        UIMessages.Sight.OnChangeBonusBallsCall(true);
        UIMessages.GameState.ShowScoreCall(1500, true);
        UIMessages.GUI.OnFireButtonCall();
        UIMessages.GUI.OnSetCannonBallCall(4);
        // The menu release sends LoadMainMenu, which the OnAGUIMessageBlock listens for through
        // its message pin.
        release.OnEvent();

        // Entries follow call order. 'Use balls!' comes from the bonus-balls call itself, since no
        // log block of this graph prints it.
        Assert.Equal(new[] { "2.5", "fire custom", "(1.0, 2.0, 3.0)", "sight on", "sight off", "Use balls!", "bonus balls",
            "True", "fire button", "fire button custom", "4", "MenuButton (UnityEngine.GameObject)" }, log);
        // The SightShoot call's index and bonus stay on the block's pins, and the sight block
        // keeps the last state, false. The AGUI block's sender is the loader action, while its
        // senderGo logged the button object.
        Assert.Equal(new object[] { 3, true, false, loader },
            new[] { Pin(g, "sightShot.index"), Pin(g, "sightShot.bonus"), Pin(g, "sight.sightOn"), Pin(g, "agui.sender") });
        Assert.Empty(BrokenBlocks.Blocks);

        // A destroyed graph hears none of them.
        Object.Destroy(g.gameObject);
        Player.Step();
        // The log is cleared after the destroy frame, so only reactions to the repeated calls
        // would show.
        log.Clear();
        UIMessages.Ship.OnShipFireCall(2.5f);
        UIMessages.Sight.SightShootCall(3, Vector3.zero, false);
        UIMessages.Sight.SightChangeStateCall(true);
        UIMessages.Sight.OnChangeBonusBallsCall(true);
        UIMessages.GameState.ShowScoreCall(1500, true);
        UIMessages.GUI.OnFireButtonCall();
        UIMessages.GUI.OnSetCannonBallCall(4);
        release.OnEvent();
        Assert.Empty(log);
    }

    // A joystick as a scene holds it: a GUITexture with a texture at a pixel inset, tagged joystick.
    static JoystickCs Joystick()
    {
        var go = new GameObject("Joystick");
        go.SetActive(false);
        // The tag and the inset at 100..200 on both axes give the stick a centre at (150, 150) for
        // the touches below.
        go.tag = "joystick";
        GUITexture gui = go.AddComponent<GUITexture>();
        gui.texture = new Texture2D(100, 100);
        gui.pixelInset = new Rect(100, 100, 100, 100);
        JoystickCs stick = go.AddComponent<JoystickCs>();
        go.SetActive(true);
        return stick;
    }

    [Fact]
    public void SenderBlocksPostTheirGameMessagesAndTheJoystickBlockSnapshotsTheStick()
    {
        var heard = new List<string>();
        // Listeners on the game bus record what the sender blocks post, including the aim state
        // each sight message finds.
        Manager.MessageRegister(this, Name.Shoot_BonusAdditionalShoot.ConvertToString(), (int ball, Vector3 at, bool bonus) => heard.Add($"bonus shoot {ball} {at} {bonus}"));
        Manager.MessageRegister(this, Name.Click_BonusShoot_turellDone.ConvertToString(), () => heard.Add("turell done"));
        Manager.MessageRegister(this, Name.Click_BonusShoot_TripleDone.ConvertToString(), () => heard.Add("triple done"));
        UIMessages.Sight.SightChangeStateReg(this, on => heard.Add("sight " + on + " aim " + FSMCore.GetStateCondition(FSMStates.AIM_ON)));
        JoystickCs stick = Joystick();
        // AIM_OFF is set first, and the final assertion shows it on again after both aim blocks
        // have run.
        FSMCore.SetStateOn(FSMStates.AIM_OFF, this);

        // The on elements map MessageManager names to block entries. One name can start several
        // entries, as DONE starts both done entries and AIM both aim blocks.
        VizioComponent g = Graph(new GameObject("graph"),
              B("shoot", R + "UIIMessageBonusShoot", "Index=2", "TargetPoint=1,2,3", "Sent>sent.In", "custom0>sentCustom.In")
            + Log("sent", "sent") + Log("sentCustom", "sent custom")
            + B("done", R + "UIIMessageBonusShootDone", "Sent>sent.In")
            + B("aimOn", R + "UIIMessageAimOn", "on=true", "Sent>sent.In")
            + B("aimOff", R + "UIIMessageAimOn", "on=false")
            + B("stick", R + "JoystickCsGetterSmartBlock", "variableIn@0", "Done>position.In", "custom0>taps.In")
            + Log("position", "stick.positionOut") + Log("taps", "stick.tapCountOut")
            + B("noStick", R + "JoystickCsGetterSmartBlock", "Done>position.In")
            + "<on message='SHOOT' to='shoot.Shoot'/><on message='DONE' to='done.MachinegunDone'/><on message='DONE' to='done.TrippleGunDone'/>"
            + "<on message='AIM' to='aimOn.Shoot'/><on message='AIM' to='aimOff.Shoot'/>"
            + "<on message='STICK' to='stick.Get'/><on message='STICK' to='noStick.Get'/>",
            stick);

        MessageManager.SendMsg("SHOOT");
        MessageManager.SendMsg("DONE");
        MessageManager.SendMsg("AIM");
        // AIM ran aimOn and then aimOff in their listed order. The listener saw aim False with the
        // first message and True with the second.
        Assert.Equal(new[] { "bonus shoot 2 (1.0, 2.0, 3.0) True", "turell done", "triple done", "sight True aim False", "sight False aim True" }, heard);
        Assert.True(FSMCore.GetStateCondition(FSMStates.AIM_OFF));
        // There are five 'sent' lines: shoot's Sent and its custom0, done's Sent once per entry,
        // and aimOn's Sent. aimOff has no Sent link.
        Assert.Equal(new[] { "sent", "sent custom", "sent", "sent", "sent" }, log);

        // A finger held on the stick, dragged right: the block reads it when run.
        log.Clear();
        // A touch begins at the centre (150, 150) and moves 40 px right, which the block is
        // expected to read as (0.8, 0.0) with a tap count of one.
        Player.SetTouches(Player.Touch(0, 150, 150, TouchPhase.Began));
        Player.Step();
        Player.SetTouches(Player.Touch(0, 190, 150, TouchPhase.Moved));
        Player.Step();
        MessageManager.SendMsg("STICK");
        Assert.Equal(new[] { "(0.8, 0.0)", "1" }, log);
        Assert.Equal(new object[] { true, false }, new[] { Pin(g, "stick.isFingerDownOut"), Pin(g, "stick.isTapBeganOut") });
        // The only broken-block report is the null input, and of the two getter blocks only
        // noStick has no variableIn.
        Assert.Equal("In value is NULL", string.Join("|", BrokenBlocks.Blocks.Select(b => b.Value)));
    }

    [Fact]
    public void GameCodeSendsItsAchievementAndCameraMessagesIntoTheGraphsWithTheirArguments()
    {
        // The game's levels, as GameTests registers them; a level loaded from the menu.
        new GameTests();
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
        // LoadFromMenu is private and static in GameTests, so it is invoked by reflection.
        typeof(GameTests).GetMethod("LoadFromMenu", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "Level_1_1" });
        // The graph maps achievement and camera messages to blocks. args names the pin that
        // receives the message's argument, such as the balls left for killed or the far point for
        // far.
        VizioComponent g = Graph(new GameObject("achievements"),
              B("noBalls", "DebugLogDo", "messageIn=no more balls") + B("killed", "DebugLogDo") + B("limit", "DebugLogDo", "messageIn=limit")
            + B("far", R + "TransformGetPosRot", "Done>farAt.In") + Log("farAt", "far.positionOut")
            + "<on message='ACHIV/NO MORE BALLS' to='noBalls.In'/><on message='ACHIV/KILL ALL ENEMY' to='killed.In' args='killed.messageIn'/>"
            + "<on message='CAMERA/LIMIT REACHED' to='limit.In'/><on message='CAMERA/SET FAR POINT' to='far.Get' args='far.variableIn'/>");

        // The last ball shot, and it kills the only pirate.
        UIMessages.Sight.SightShootCall(0, Vector3.zero, false);
        var ball = new GameObject("Ball");
        // The ball starts at z = 18 and flies along +z at 30 units/s without gravity, so three
        // seconds of play cover 90 units.
        ball.transform.position = new Vector3(0, 0.5f, 18);
        Rigidbody body = ball.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 5;
        body.velocity = new Vector3(0, 0, 30);
        ball.AddComponent<SphereCollider>();
        Run(3);
        Assert.Equal(new[] { "no more balls", "0" }, log); // the balls left: none

        // The zoom camera sends its far point, the first point of the ship's camera curve.
        log.Clear();
        // ShipCurve(4) builds the ship's camera curve, whose first point the zoom camera sends.
        GameCameraTests.ShipCurve(4);
        GameObject zoom = new GameObject("ZoomCamera");
        zoom.SetActive(false);
        zoom.AddComponent<Camera>();
        zoom.AddComponent<TwoFingersZoom>();
        // Activated after both components are added, so TwoFingersZoom wakes with its Camera
        // present.
        zoom.SetActive(true);
        Player.Step();
        Assert.Equal(new[] { "(0.0, 5.0, -10.0)" }, log);

        // The ship moving with a limit wall (layer 10) within its limit distance ahead.
        var wall = new GameObject("Limit") { layer = 10 };
        wall.transform.position = new Vector3(0, 1, 3);
        // The wall is a box one unit thick centred at z = 3, spanning 20×20 units.
        wall.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        var ship = new GameObject("Ship");
        ship.SetActive(false);
        var anchor = new GameObject("RayAnchor");
        anchor.transform.parent = ship.transform;
        ship.AddComponent<ShipBrain>().rayAnchor = anchor.transform;
        ship.SetActive(true);
        Player.Step(2);
        // The settling frames may log, so the log is cleared and only what the move causes is
        // kept.
        log.Clear();
        // Moving the anchor to z = 0.5 puts the wall's near face at z = 2.5, two units ahead of
        // it.
        anchor.transform.position = new Vector3(0, 0, 0.5f);
        Player.Step();
        Assert.Equal(new[] { "limit" }, log);
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void AnchorHandlersSendTheirClickAndDragMessagesIntoTheObjectsGraph()
    {
        // An orthographic main camera with AccessGuiCamera at z = -10, from which the GUI clicks
        // are taken.
        var camGo = new GameObject("GuiCamera") { tag = "MainCamera" };
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 400;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<AccessGuiCamera>();

        // The click handler's action tells the handler object's graph; the anchor tells its own.
        var clicks = new GameObject("ClickHandler");
        clicks.SetActive(false);
        Graph(clicks, B("click", "DebugLogDo", "Exit>clicked.In") + Log("clicked", "clicked")
            + "<on message='ANCHOR/ON DRAG' to='click.In' args='click.messageIn'/>");
        // Graph left the object active, so it is deactivated again. The click handler and drag
        // action are then added and wired before the next wake-up.
        clicks.SetActive(false);
        AccessOnClick onClick = clicks.AddComponent<AccessOnClick>();
        var drag = clicks.AddComponent<ObvobexGuiActionAnchorDrag_1>();
        // The drag action's private handler is pointed at the click handler, as a scene would set
        // it.
        typeof(ACCESS.Action.AccessActionBase).GetField("handler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(drag, onClick);
        drag.dragExited = true;
        onClick.actions.Add(drag);
        clicks.SetActive(true);

        var anchor = new GameObject("Anchor");
        anchor.SetActive(false);
        anchor.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        Graph(anchor, B("drag", "DebugLogDo") + "<on message='ANCHOR/ON DRAG' to='drag.In' args='drag.messageIn'/>");
        // Deactivated again for the same reason, so the anchor's click and drag components wake
        // together.
        anchor.SetActive(false);
        // The anchor's special click handler is tied to the ClickHandler object's AccessOnClick,
        // whose drag action logs through that object's graph.
        anchor.AddComponent<ObvobexGuiOnClickSpecial>().onClickHandler = onClick;
        anchor.AddComponent<ObvobexGui_OnAnchorDrag>();
        anchor.SetActive(true);

        Player.SetMouse(600, 400, 0);
        Player.Step();
        Player.Step();
        Player.SetMouse(600, 400);
        Player.Step();
        Player.Step();
        Assert.Equal(new[] { "True", "clicked", "False", "False", "True" }, log.Where(m => !m.StartsWith("Drag ")));

        // Off the anchor, nothing.
        log.Clear();
        // At (100, 100) the pointer misses the 100×100 anchor box, so neither graph logs anything.
        Player.SetMouse(100, 100, 0);
        Player.Step();
        Player.SetMouse(100, 100);
        Player.Step();
        Assert.Empty(log);
    }
}
