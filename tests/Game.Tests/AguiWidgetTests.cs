// The game's message channels (UIMessages), the touch joystick and the helper scripts.
using System.Collections.Generic;
using ACCESS.FSM;
using UnityEngine;
using Xunit;
using OManager = Obvobex.AGUI.Message.Manager;

/// <summary>
/// Each test records listener calls in the shared log, so one assertion checks the order of
/// delivery and the arguments each channel passed on.
/// </summary>
public class UIMessagesTests : PlayerTest
{
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit makes a new instance for every test, so this clear runs before each one and no
    /// listener or registry entry carries over from an earlier test.
    /// </summary>
    public UIMessagesTests()
    {
        OManager.ClearListeners(); // clears both buses and runs UIMessages' own clear handlers
    }

    [Fact]
    public void ChannelsDeliverEachCallWithItsArgumentsToTheirListeners()
    {
        UIMessages.Ship.OnGunShotRegister(this, () => log.Add("shot"));
        UIMessages.Ship.OnShipFireRegister(this, p => log.Add("fire " + p));
        UIMessages.GameState.ShowScoreReg(this, (s, win) => log.Add("score " + s + " " + win));
        UIMessages.GUI.DrawGameScoreLabelRegister(this, (v, s, t) => log.Add("label " + v.x + " " + s + " " + t));
        UIMessages.CannonBall.InFireRegister(this, (p, r, f, go) => log.Add("in fire " + r + " " + f + " " + go.name));
        UIMessages.Sight.SightChangeStateReg(this, on => log.Add("sight " + on));

        UIMessages.Ship.OnGunShot();
        UIMessages.Ship.OnShipFireCall(2.5f);
        UIMessages.GameState.ShowScoreCall(120, true);
        // The win flag is left out here and arrives as False, as the expected "score 7 False"
        // shows.
        UIMessages.GameState.ShowScoreCall(7);
        // Only the vector's x reaches the log, so this call gives "label 0.5 30 2".
        UIMessages.GUI.GameScore(new Vector3(0.5f, 0, 0), 30, 2);
        UIMessages.CannonBall.InFireCall(Vector3.zero, 3f, 4f, new GameObject("Flame"));
        UIMessages.Sight.SightChangeStateReg(this, on => { }, true); // another delegate: the listener stays
        UIMessages.Sight.SightChangeStateCall(true);

        Assert.Equal(new[] { "shot", "fire 2.5", "score 120 True", "score 7 False", "label 0.5 30 2", "in fire 3 4 Flame", "sight True" }, log);

        log.Clear();
        UIMessages.AudioSetting.OnMusicReg(this, Music);
        // This passes the same method as the line above, now with true; the call that follows logs
        // nothing, so the channel no longer reaches Music.
        UIMessages.AudioSetting.OnMusicReg(this, Music, true);
        UIMessages.AudioSetting.OnMusicOn(true);
        Assert.Empty(log);
    }

    /// <summary>
    /// A named method on this instance, so its two registrations pass equal delegates; the sight
    /// channel was given two different lambdas.
    /// </summary>
    void Music(bool on) { log.Add("music " + on); }

    [Fact]
    public void AudioSettingsPersistInPlayerPrefsAndSurviveABusClear()
    {
        UIMessages.AudioSetting.OnMusicReg(this, Music);
        UIMessages.AudioSetting.OnSoundReg(this, on => log.Add("sound " + on));

        UIMessages.AudioSetting.OnMusicOn(false);
        UIMessages.AudioSetting.OnSoundOn(false);
        Assert.Equal(new[] { "music False", "sound False" }, log);
        // GetInt falls back to 1 here, so reading 0 shows the off state was written under this
        // key.
        Assert.Equal(0, PlayerPrefs.GetInt("Musik On", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Sound On", 1));

        OManager.ClearListeners();
        // The flags stay false after the clear: it drops the listeners but not the stored
        // settings.
        Assert.False(UIMessages.AudioSetting.music);
        Assert.False(UIMessages.AudioSetting.sound);
        UIMessages.AudioSetting.OnMusicOn(true);
        UIMessages.AudioSetting.OnSoundOn(true);
        Assert.Equal(2, log.Count); // the listeners went with the clear
        Assert.True(UIMessages.AudioSetting.music);
        // The fallback is 0 this time, so reading 1 shows the on state was written back.
        Assert.Equal(1, PlayerPrefs.GetInt("Sound On", 0));
    }

    [Fact]
    public void RegistriesEmptyOnABusClearAndTheGuiOpenFlagLastsOneFrame()
    {
        var ship = new GameObject("Ship");
        Rigidbody body = ship.AddComponent<Rigidbody>();
        UIMessages.AudioSetting.RegisterSoundInstance(ship.transform);
        UIMessages.AudioSetting.RegisterSoundInstance(ship.transform);
        UIMessages.GameState.ActiveBodyAdd(body);
        UIMessages.GameState.ActiveBodyAdd(body);
        UIMessages.GameState.GameDone = true;
        // Each transform and each body was added twice but counts once.
        Assert.Equal(1, UIMessages.AudioSetting.GetActiveSoundsCount());
        Assert.Equal(1, UIMessages.GameState.ActiveBodysCount());

        OManager.ClearListeners();
        Assert.Equal(0, UIMessages.AudioSetting.GetActiveSoundsCount());
        Assert.Equal(0, UIMessages.GameState.ActiveBodysCount());
        // The clear also resets the game-done flag.
        Assert.False(UIMessages.GameState.GameDone);

        // the registries register their clear again on the next add
        UIMessages.GameState.ActiveBodyAdd(body);
        OManager.ClearListeners();
        Assert.Equal(0, UIMessages.GameState.ActiveBodysCount());

        Player.Step(2);
        UIMessages.GUI.GUIWindowsOpen = true;
        Assert.True(UIMessages.GUI.GUIWindowsOpen);
        // One frame later the flag reads false again, so it holds only for the frame in which it
        // was set.
        Player.Step();
        Assert.False(UIMessages.GUI.GUIWindowsOpen);
    }
}

/// <summary>
/// The joystick tests send touches through Player.SetTouches and then step a frame; the trigger
/// test moves bodies into a zone and reads the FSM state.
/// </summary>
public class HelperScriptTests : PlayerTest
{
    // A joystick as a scene holds it: a GUITexture with a texture at a pixel inset, tagged joystick.
    static JoystickCs Joystick(bool touchPad = false, Transform scene = null)
    {
        var go = new GameObject("Joystick");
        // The object stays inactive until every field is set, so the joystick's Awake and OnEnable
        // see the tag, texture, inset and dead zone.
        go.SetActive(false);
        go.transform.parent = scene;
        go.tag = "joystick";
        GUITexture gui = go.AddComponent<GUITexture>();
        gui.texture = new Texture2D(100, 100);
        // The texture covers 100 to 200 on both axes, so its centre is (150,150) and its half-size
        // is 50; the traces below use these numbers.
        gui.pixelInset = new Rect(100, 100, 100, 100);
        JoystickCs stick = go.AddComponent<JoystickCs>();
        stick.touchPad = touchPad;
        // Only the touch-pad variant fades its texture, which the alpha checks in the tap test
        // depend on.
        stick.fadeGUI = touchPad;
        stick.deadZone = new Vector2(0.5f, 0.5f);
        go.SetActive(true);
        return stick;
    }

    /// <summary>
    /// Each call is one frame with exactly one finger on the screen.
    /// </summary>
    static void Touch(int fingerId, float x, float y, TouchPhase phase)
    {
        Player.SetTouches(Player.Touch(fingerId, x, y, phase));
        Player.Step();
    }

    [Fact]
    public void JoystickTurnsATouchDragIntoItsPosition()
    {
        JoystickCs stick = Joystick();

        Touch(0, 150, 150, TouchPhase.Began);
        Assert.True(stick.isFingerDown);
        Assert.Equal(1, stick.tapCount);
        // x is (190-150)/50 = 0.8, which is beyond the 0.5 dead zone and is kept as it is.
        Touch(0, 190, 140, TouchPhase.Moved);
        Assert.Equal(new Vector2(0.8f, 0f), stick.position); // y -0.2 is inside the dead zone
        Touch(0, 400, 150, TouchPhase.Moved);                 // off the texture: the finger stays latched
        // (400-150)/50 = 5, which clamps to 1.
        Assert.Equal(new Vector2(1f, 0f), stick.position);
        Touch(0, 400, 150, TouchPhase.Ended);
        Assert.False(stick.isFingerDown);
        Assert.Equal(Vector2.zero, stick.position);
        // On release the inset is back where it started.
        Assert.Equal(new Rect(100, 100, 100, 100), stick.GetComponent<GUITexture>().pixelInset);
    }

    [Fact]
    public void JoystickCountsTapsInItsWindowAndTheTouchPadFollowsTheFinger()
    {
        JoystickCs stick = Joystick();
        // This touch lies outside the texture, so only finger 1 below lands on the joystick.
        Touch(0, 10, 10, TouchPhase.Began);
        Player.SetTouches(Player.Touch(0, 10, 10, TouchPhase.Stationary), Player.Touch(1, 150, 150, TouchPhase.Began));
        Player.Step();
        Assert.True(stick.isTapBegan);
        Touch(1, 150, 150, TouchPhase.Stationary); // finger 0 has lifted: finger 1 is the first touch now
        // isTapBegan holds only for the frame in which the touch began.
        Assert.False(stick.isTapBegan);
        Touch(1, 150, 150, TouchPhase.Ended);
        Touch(1, 150, 150, TouchPhase.Began);
        // A second tap inside the window raises the count to 2.
        Assert.Equal(2, stick.tapCount);
        Touch(1, 150, 150, TouchPhase.Ended);
        Player.SetTouches();
        Run(0.4f);
        // With no touch for 0.4 s the count is back to 0, so the tap window is shorter than that.
        Assert.Equal(0, stick.tapCount);
        Object.Destroy(stick.gameObject);
        // Destroy takes effect at the end of the frame, so this step removes the first stick
        // before the pad is made.
        Player.Step();

        JoystickCs pad = Joystick(true);
        // The pad measures from where the finger went down, (120,120), not from the texture
        // centre; from the centre, x would be 0.2 and fall inside the dead zone.
        Touch(1, 120, 120, TouchPhase.Began);
        Assert.Equal(0.15f, pad.GetComponent<GUITexture>().color.a, 3);
        Touch(1, 160, 60, TouchPhase.Moved); // half-size 50: x 0.8 stays, y -1.2 clamps to -1
        Assert.Equal(new Vector2(0.8f, -1f), pad.position);
        Touch(1, 160, 60, TouchPhase.Ended);
        Assert.Equal(Vector2.zero, pad.position);
        // After release the pad fades from 0.15 to 0.025 alpha.
        Assert.Equal(0.025f, pad.GetComponent<GUITexture>().color.a, 3);
    }

    [Fact]
    public void JoysticksOfALaterSceneTakeAFingerFromEachOther()
    {
        Object.Destroy(Joystick().gameObject); // the last scene's joystick
        Player.Step();
        var scene = new GameObject("Scene");
        // The parent stays inactive, so both joysticks start in the same activation and share the
        // same inset.
        scene.SetActive(false);
        JoystickCs under = Joystick(false, scene.transform), over = Joystick(false, scene.transform);
        scene.SetActive(true);

        Touch(0, 150, 150, TouchPhase.Began); // both lie under the finger: the last to take it keeps it
        Assert.Equal(new[] { false, true }, new[] { under.isFingerDown, over.isFingerDown });
    }

    [Fact]
    public void TriggerHandlerFiresForBodiesOnItsLayersOnly()
    {
        // The test starts in AIM_OFF, so a switch to AIM_ON can only come from the trigger's
        // action.
        FSMCore.SetStateActive(FSMStates.AIM_OFF, this);
        var zone = new GameObject("Zone");
        zone.SetActive(false);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        ObvobexGcsOnTrigger trigger = zone.AddComponent<ObvobexGcsOnTrigger>();
        trigger.TriggerEventType = GCS_TriggerEventType.TriggerEnter;
        // Only bit 8 is set, so the trigger reacts to layer 8 alone.
        trigger.TriggerLayerMask = 1 << 8;
        AccessActionSetFSMState set = zone.AddComponent<AccessActionSetFSMState>();
        set.state = FSMStates.AIM_ON;
        trigger.actions.Add(set);
        zone.SetActive(true);

        // The body starts outside the unit box and is stepped once there, so moving it onto the
        // zone counts as an enter; the two steps after the move let the physics report it.
        GameObject ball = Body(9, new Vector3(5, 0, 0));
        Player.Step();
        ball.transform.position = Vector3.zero;
        Player.Step(2);
        Assert.True(FSMCore.IsActive(FSMStates.AIM_OFF)); // layer 9 is not in the mask

        GameObject ship = Body(8, new Vector3(5, 0, 0));
        Player.Step();
        ship.transform.position = Vector3.zero;
        Player.Step(2);
        Assert.True(FSMCore.IsActive(FSMStates.AIM_ON));
    }

    /// <summary>
    /// Unity sends trigger messages only when one of the colliders has a Rigidbody; gravity is off
    /// so the body stays where it is put.
    /// </summary>
    static GameObject Body(int layer, Vector3 at)
    {
        var go = new GameObject("Body");
        go.layer = layer;
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>().useGravity = false;
        return go;
    }
}
