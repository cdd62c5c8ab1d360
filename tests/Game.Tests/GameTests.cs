// The game: a catalogue of two campaigns with three levels each (Level_<n>_<campaign>),
// scenes built as the game's scenes hold them, loaded through the project's SceneManager.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Pirates.Controll;
using Pirates.Tool;
using UnityEngine;
using Xunit;

/// <summary>
/// Integration tests that drive real game components in scenes built by hand. xUnit creates a new
/// instance for each test, so the constructor's catalogue, scene and resource registration runs
/// again before every test.
/// </summary>
public class GameTests : PlayerTest
{
    [Fact]
    public void ABlockLeftLyingAfterItsDeathRewardsItsCoinsOnce()
    {
        // Starts from the menu scene and then loads the level, so the level is entered the same
        // way a player enters it.
        LoadFromMenu("Level_1_1");
        Vector3 at = new Vector3(6, 0.5f, 20);
        // Life 10 is far below the 80 m/s impacts used here. The block test below expects damage
        // equal to the impact speed, so the first ball kills this block outright.
        DeathObject block = Deadly("Block", at, 10, false);
        block.destroyAfterSeconds = 2;
        int rewards = 0;
        // Counts every coin reward message. The assertion expects exactly one reward even though
        // the dead block is hit a second time.
        Manager.MessageRegister<CoinInfo>(this, CoinsCommand.RewardCoins.ToString(), c => rewards++);
        Player.Step(2);

        Ball(at, new Vector3(0, 0, 80), 1);
        Run(0.3f);
        // Aims at the block's current position rather than `at`, because the first hit may have
        // moved it.
        Ball(block.transform.position, new Vector3(0, 0, 80), 1);
        Run(0.3f);
        Assert.Equal(1, rewards);
    }

    [Fact]
    public void WinningTheSecondCampaignsLastLevelShowsNoSeaWolfAchievement()
    {
        // Two SeaWolf stages, reached at counts 1 and 2.
        AchievementPrefab<SeaWolfAchievement>(Name.Achievement_SeaWolf_1, Name.Achievement_SeaWolf_2);
        LoadFromMenu("Level_3_2");
        var shown = new List<Name>();
        // Collects only the generic achievement popups, so `shown` stays empty unless one of these
        // two is announced.
        Watch(shown, Name.Achievement_None, Name.Achievement_New);

        // Sends the victory message with score 1000 without playing the level.
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);

        Assert.Empty(shown);
        // The stored value is compared as the literal string the game writes for this campaign.
        Assert.Equal("-1", PlayerPrefs.GetString("SecondSeaWolf", ""));
    }

    /// <summary>
    /// Binding flags that reach public and non-public fields, both instance and static. Reflection
    /// calls in this file use them to set fields whatever their access level.
    /// </summary>
    static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public GameTests()
    {
        // Drops listeners left by an earlier test, so handlers registered on this instance or a
        // previous one do not fire twice.
        Manager.ClearListeners();
        Catalogue();
        // Scene index 1 is the main menu. Its builder adds the MainGUI object and a Game Center
        // core, just as level scenes do.
        Player.RegisterScene(1, "MainScreen_new", () => { MainGui(); new GameObject("GameCenter").AddComponent<GameCenterCore>(); });
        // Levels take indices 2 to 7 in array order: Level_1_1 is 2 and Level_3_2 is 7.
        int index = 2;
        foreach (var level in new[] { "Level_1_1", "Level_2_1", "Level_3_1", "Level_1_2", "Level_2_2", "Level_3_2" })
        {
            // Copied into a local so each registered lambda builds the level whose name it was
            // registered with.
            string name = level;
            Player.RegisterScene(index++, name, () => LevelScene(name));
        }
        // The default achievement prefab has only the manager. AchievementPrefab re-registers this
        // name with a prefab that also carries one achievement.
        var achievement = Player.Prefab("Achievement");
        achievement.AddComponent<AchievementManager>();
        Player.RegisterResource("Achievement", achievement);
        // Resets stored level progress so every test starts with no scores, stars or purchases
        // recorded.
        GameToolsFactory.Instanse.LevelScoreManager.ClearAllScore();
    }

    /// <summary>
    /// Builds the scene catalogue and registers it as the CannonBallsSceneController resource. With
    /// `withGeo` it also adds a geo campaign whose two levels are tied to a place (Coliseum) and to
    /// none.
    /// </summary>
    internal static void Catalogue(bool withGeo = false)
    {
        var catalogue = ScriptableObject.CreateInstance<CannonBallsSceneController>();
        // The events Click_Campaign_1 and Click_Campaign_2 pick which campaign the level panel
        // shows.
        catalogue.Compaigns = new List<Compaign>
        {
            new Compaign { eventToCall = Name.Click_Campaign_1, typeCampaign = TypeCampaign.First, type = TypeCompaignLevel.Compaign },
            new Compaign { eventToCall = Name.Click_Campaign_2, typeCampaign = TypeCampaign.Second, type = TypeCompaignLevel.Compaign },
        };
        // Scenes are generated campaign by campaign: Level_1_1, Level_2_1, Level_3_1, then
        // Level_1_2, Level_2_2, Level_3_2. This is the same order the constructor uses for scene
        // indices.
        var scenes = new List<CannonBallsSceneController.Scene>();
        for (int campaign = 1; campaign <= 2; campaign++)
            for (int level = 1; level <= 3; level++)
                scenes.Add(new CannonBallsSceneController.Scene
                {
                    sceneName = "Level_" + level + "_" + campaign,
                    typeLevel = campaign == 1 ? TypeCampaign.First : TypeCampaign.Second,
                    ballsPool = new List<CannonBallsSceneController.Ball> { new CannonBallsSceneController.Ball() },
                    localization = new List<SerializationData>(),
                    timeBeforeLevelEnd = 1,
                });
        if (withGeo)
        {
            catalogue.Compaigns.Add(new Compaign { eventToCall = Name.Click_Campaign_GEO, typeCampaign = TypeCampaign.Europe, type = TypeCompaignLevel.GEO });
            foreach (TypeCampaign point in new[] { TypeCampaign.Coliseum, TypeCampaign.none })
                scenes.Add(new CannonBallsSceneController.Scene { sceneName = "Level_" + (scenes.Count - 5) + "_3", typeLevel = TypeCampaign.Europe, typeGeoPoint = point, ballsPool = new List<CannonBallsSceneController.Ball>() });
        }
        // The finished list is stored as an array in the Scenes field through reflection.
        typeof(CannonBallsSceneController).GetField("Scenes", Any).SetValue(catalogue, scenes.ToArray());
        // The remaining collections are set to empty ones, so the controller finds empty lists and
        // arrays instead of unset fields.
        catalogue.soundsByType = new CannonBallsSceneController.SoundsByType[0];
        catalogue.extraSounds = new List<GameObject>();
        catalogue.OnTargetSounds = new List<GameObject>();
        catalogue.OnTargetLaughSounds = new List<GameObject>();
        catalogue.UnlockLevelPrice = new List<UnlockLevelItem>();
        catalogue.unlocTextLocalization = new List<SerializationData>();
        catalogue.shopItems = new List<Item>();
        Player.RegisterResource("CannonBallsSceneController", catalogue);
    }

    /// A level as its scene holds it: the MainGUI resources, Game Center, the score manager, the
    /// shoot controller and one pirate standing on the ground.
    static void LevelScene(string name)
    {
        // Builds the same objects as the menu scene first, then the level-only managers. The
        // defeat window's labels are set before the window is activated.
        MainGui();
        new GameObject("GameCenter").AddComponent<GameCenterCore>();
        new GameObject("ScoreManager").AddComponent<ScoreManager>();
        new GameObject("ShootController").AddComponent<ShootController>();
        GameObject window = GuiRoot("DefeatWindow");
        DefeatWindowHanlder defeat = window.AddComponent<DefeatWindowHanlder>();
        // Points the defeat window's score and level fields at labels named Score and Level, which
        // the defeat test reads back through LabelText.
        typeof(DefeatWindowHanlder).GetField("countScore", Any).SetValue(defeat, Label(window, "Score"));
        typeof(DefeatWindowHanlder).GetField("levelNumber", Any).SetValue(defeat, Label(window, "Level"));
        window.SetActive(true);
        // A single pirate with life 50 stands at z = 20. Every level shares this layout, so a
        // level is won by killing this pirate alone.
        Pirate(new Vector3(0, 0.5f, 20), 50);
    }

    /// The scene's MainGUI object: the scene resources and the scene's music.
    internal static void MainGui()
    {
        var gui = new GameObject("MainGUI");
        gui.SetActive(false);
        gui.tag = "MainGUI";
        AudioSource music = gui.AddComponent<AudioSource>();
        music.clip = new AudioClip();
        music.loop = true;
        // The version is set to an empty string before activation.
        gui.AddComponent<SceneResourse>().version = "";
        gui.SetActive(true);
    }

    /// An inactive ACCESS GUI root (camera, one bitmap font) for the game's labels.
    internal static GameObject GuiRoot(string name)
    {
        // Each call creates its own orthographic GUI camera and resource holder, so every GUI root
        // has its own font and atlas.
        var camGo = new GameObject("GuiCamera");
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        camGo.AddComponent<AccessGuiCamera>();
        var res = new GameObject("GuiResources");
        res.SetActive(false);
        AccessFontsScript fonts = res.AddComponent<AccessFontsScript>();
        fonts.fontMaterial = new Material(Shader.Find("GUI"));
        var chars = new System.Text.StringBuilder();
        // Glyphs exist only for space, hyphen and digits. That covers the label texts the tests
        // expect, such as "0", "25" and "1-1".
        foreach (char c in " -0123456789")
            chars.AppendFormat("<char id=\"{0}\" x=\"0\" y=\"0\" width=\"8\" height=\"16\" xoffset=\"0\" yoffset=\"0\" xadvance=\"10\" page=\"0\" chnl=\"15\"/>", (int)c);
        // A bitmap-font XML description: one 64×64 page and one 8×16 glyph per character, each
        // advancing 10.
        string xml = "<font><info size=\"20\"/><common lineHeight=\"20\" scaleW=\"64\" scaleH=\"64\"/><pages><page id=\"0\" file=\"f.png\"/></pages><chars>" + chars + "</chars><kernings/></font>";
        fonts.fonts.Add(new AccessBmFont.FontData { name = "normal", texture = new Texture2D(64, 64), infoFile = Player.TextAsset("normal", xml) });
        res.AddComponent<AccessGUIAtlasesScript>().atlasMaterial = new Material(Shader.Find("GUI"));
        res.SetActive(true);
        var go = new GameObject(name);
        go.SetActive(false);
        AccessGUIScript gui = go.AddComponent<AccessGUIScript>();
        gui.guiCamera = cam;
        gui.skin = ScriptableObject.CreateInstance<GUISkin>();
        gui.fonts = fonts;
        gui.guiAtlases = res.GetComponent<AccessGUIAtlasesScript>();
        gui.material = new Material(Shader.Find("GUI"));
        return go;
    }

    /// <summary>
    /// Adds a text component on a child named `name` under `parent`. The tests later find it by
    /// that name.
    /// </summary>
    internal static AccessTextScript Label(GameObject parent, string name)
    {
        var label = new GameObject(name);
        label.transform.parent = parent.transform;
        AccessTextScript text = label.AddComponent<AccessTextScript>();
        text.material = new Material(Shader.Find("GUI"));
        return text;
    }

    static string LabelText(string name)
    {
        // GameObject.Find matches only active objects. If no active object has the name, this call
        // throws instead of returning a text.
        return GameObject.Find(name).GetComponent<AccessTextScript>().text;
    }

    static DeathObject Pirate(Vector3 position, float life)
    {
        // Pirates are personages with animation, and they score 1000 against a block's 500.
        return Deadly("Pirate", position, life, true);
    }

    /// A DeathObject as the inspector sets one up: a pirate (animated) or a wooden block.
    internal static DeathObject Deadly(string name, Vector3 position, float life, bool personage, bool burns = false)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        // Only personages get an idle animation clip, which is set as the default.
        if (personage)
        {
            var clip = new AnimationClip { name = "idle" };
            Animation animation = go.AddComponent<Animation>();
            animation.AddClip(clip, "idle");
            animation.clip = clip;
        }
        DeathObject death = go.AddComponent<DeathObject>();
        death.personage = personage;
        death.life = life;
        death.gameScore = new DeathObject.GameScore { score = personage ? 1000 : 500 };
        // Only blocks get a wood physic material.
        death.objectType = new DeathObject.ObjectType { material = personage ? null : new PhysicMaterial("Wood") };
        death.onDeath = new DeathObject.DeathFx { onReceiveDamageSounds = new List<GameObject>(), variableDeathSounds = new List<GameObject>(), onDeathSoulSounds = new List<GameObject>() };
        death.onHit = new DeathObject.HitFx { activateToo = new Rigidbody[0] };
        // The three damage-stage materials are named "75", "50" and "25", so tests can read which
        // stage the renderer shows.
        death.distructionFx = new DeathObject.DistructionFx
        {
            corruptedMaterial = new Material(Shader.Find("Diffuse")) { name = "75" },
            corruptedMaterial1 = new Material(Shader.Find("Diffuse")) { name = "50" },
            corruptedMaterial2 = new Material(Shader.Find("Diffuse")) { name = "25" },
        };
        // Every object built here pays 5 coins. The win test (264) and the block test (452) expect
        // this value.
        death.coinsReward = 5;
        if (burns) go.AddComponent<FiredObject>();
        go.SetActive(true);
        return death;
    }

    /// A ball flying at the given velocity from 2 m before the target.
    internal static GameObject Ball(Vector3 target, Vector3 velocity, float mass)
    {
        var ball = new GameObject("Ball");
        // Starts 2 m back along the flight line. For example, target (0, 0.5, 20) with velocity
        // (0, 0, 30) gives a start of (0, 0.5, 18).
        ball.transform.position = target - velocity.normalized * 2f;
        Rigidbody body = ball.AddComponent<Rigidbody>();
        // Gravity is off, so the ball keeps a straight line and its speed until it hits.
        body.useGravity = false;
        body.mass = mass;
        body.velocity = velocity;
        ball.AddComponent<SphereCollider>();
        return ball;
    }

    static void LoadFromMenu(string level)
    {
        // The menu is loaded with Unity's own loader and stepped twice before the project's
        // SceneManager loads the level.
        Application.LoadLevel("MainScreen_new");
        Player.Step(2);
        SceneManager.Instance.LoadLevel(level);
        Player.Step(3);
    }

    static void Shoot()
    {
        // Sends the shot for ball 0 at the origin. The tests spawn the ball object that actually
        // hits separately.
        UIMessages.Sight.SightShootCall(0, Vector3.zero, false);
    }

    [Fact]
    public void KillingEveryPirateWinsSavesTheResultOpensTheNextLevelAndRewardsCoins()
    {
        aLevelMemory levels = GameToolsFactory.Instanse.LevelScoreManager;
        // The second level must start closed, so the later IsOpen check shows the win itself
        // opened it.
        Assert.False(levels.GetLevelInfo("Level_2_1").IsOpen);
        int coins = GameToolsFactory.GetCoinManager().GetCountCoins();
        int victoryScore = -1;
        LoadFromMenu("Level_1_1");
        Manager.MessageRegister<int>(this, Name.Show_VictoryWindow.ConvertToString(), s => victoryScore = s);

        Shoot();
        // A 30 m/s, mass-5 ball aimed at the level's only pirate, at (0, 0.5, 20).
        Ball(new Vector3(0, 0.5f, 20), new Vector3(0, 0, 30), 5);
        Run(3);

        // 1000 is the pirate's score from Deadly, the only score earned in this level.
        Assert.Equal(1000, victoryScore);
        LevelDataInfo won = levels.GetLevelInfo("Level_1_1");
        Assert.Equal(1000, won.Score);
        Assert.True(won.IsComplete);
        Assert.Equal(3, won.Stars);
        Assert.True(levels.GetLevelInfo("Level_2_1").IsOpen);
        // Only the next level opens. The one after it stays closed.
        Assert.False(levels.GetLevelInfo("Level_3_1").IsOpen);
        Assert.Equal(coins + 5 + 12, GameToolsFactory.GetCoinManager().GetCountCoins()); // the pirate's coins, then the level's

        // The next-level click should move from Level_1_1 to Level_2_1.
        Manager.MessageCall(this, Name.Click_NextLevel.ToString());
        Player.Step(3);
        Assert.Equal("Level_2_1", Application.loadedLevelName);
    }

    [Fact]
    public void NoBallsLeftWithAPirateAliveLosesAndRestartReloadsTheLevel()
    {
        LoadFromMenu("Level_1_1");
        bool defeated = false;
        // Registers a parameterless handler, since the defeat message is only checked for having
        // been sent.
        Manager.MessageRegister(this, Name.Show_DefeatWindow.ConvertToString(), () => defeated = true);

        Shoot();
        // No ball is spawned after the shot. The defeat must not come within the first 5 s, but
        // must come within the next 4.
        Run(5);
        Assert.False(defeated);
        Run(4);

        Assert.True(defeated);
        Assert.Equal("0", LabelText("Score"));
        // The level label shows the level number, a hyphen and the campaign number.
        Assert.Equal("1-1", LabelText("Level"));
        Assert.False(GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo("Level_1_1").IsComplete);
        Assert.False(GameToolsFactory.Instanse.LevelScoreManager.GetLevelInfo("Level_2_1").IsOpen);

        // Counts level-loaded callbacks to prove the restart loads the scene exactly once.
        int loads = 0;
        OnLevelWasLoadedDelegate counter = () => loads++;
        SceneManager.AddOnLevelWasLoadListner(counter);
        Manager.MessageCall(this, Name.Click_RestartLevel.ToString());
        Player.Step(3);
        // The listener is removed so it cannot count loads made by later tests.
        SceneManager.RemOnLevelWasLoadListner(counter);
        Assert.Equal(1, loads);
        Assert.Equal("Level_1_1", Application.loadedLevelName);
        // The loading state is expected to report that the scene finished loading after the
        // restart.
        Assert.True(FSMCore.GetStateCondition(FSM2VisualStudio.LOADING.OnSceneWasLoaded));
    }

    [Fact]
    public void CoinsPersistInPlayerPrefsAndTheCoinsBarShowsThem()
    {
        Assert.Equal(60, new NetServerCoinManager().GetCountCoins()); // the first use's gift, once
        // A second new manager reads the same 60, so the first-use gift is not granted again.
        Assert.Equal(60, new NetServerCoinManager().GetCountCoins());
        CoinManager coins = GameToolsFactory.GetCoinManager();
        // Spends the whole balance, so the bar should start at 0.
        coins.CostCoins(coins.GetCountCoins());
        GameObject gui = GuiRoot("Menu");
        AccessTextScript label = Label(gui, "Coins");
        gui.SetActive(true);
        // The bar gets its label after the GUI root is active. The two steps then let it draw the
        // count.
        gui.AddComponent<CoinsBar>().text = label;
        Player.Step(2);
        Assert.Equal("0", LabelText("Coins"));

        coins.AddCoins(40);
        Assert.Equal("40", LabelText("Coins"));
        // 41 is more than the 40 held, so the purchase fails and leaves the balance at 40. The
        // next spend of 15 leaves 25.
        Assert.False(coins.CostCoins(41));
        Assert.True(coins.CostCoins(15));
        Assert.Equal("25", LabelText("Coins"));
        Assert.Equal(25, PlayerPrefs.GetInt("CoinsCount"));
        // A new manager reads the same 25 back from PlayerPrefs, which shows the balance is saved.
        Assert.Equal(25, new NetServerCoinManager().GetCountCoins());
    }

    [Fact]
    public void MusicAndSoundTogglesSetTheirStatesAndPrefs()
    {
        LoadFromMenu("Level_1_1");
        new GameObject("Music").AddComponent<MusicBtn>();
        // The sound button gets the click name it answers to.
        new GameObject("Sound").AddComponent<SoundEffBtn>()._name = Name.ClickSoundBtn;
        Player.Step(3);
        Assert.True(FSMCore.GetStateCondition(FSMStates.MUSIC_ON));
        Assert.True(GameObject.Find("MainGUI").audio.isPlaying);

        // Each click is sent once. The music click stops the MainGUI audio source, and both
        // toggles store 0 under their PlayerPrefs keys.
        Manager.MessageCall(this, Name.ClickMusic.ConvertToString());
        Manager.MessageCall(this, Name.ClickSoundBtn.ConvertToString());
        Assert.True(FSMCore.GetStateCondition(FSMStates.MUSIC_OFF));
        Assert.False(GameObject.Find("MainGUI").audio.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Musik On", 1));
        Assert.False(UIMessages.AudioSetting.sound);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound On", 1));

        // A second click on sound turns it back on.
        Manager.MessageCall(this, Name.ClickSoundBtn.ConvertToString());
        Assert.True(UIMessages.AudioSetting.sound);
    }

    /// The menu's level panel: LevelHUDLoad over three SelectLevel buttons, each with its label,
    /// three stars and the lock, complete and open planes; the unlock window beside it.
    static List<SelectLevel> MenuLevelPanel()
    {
        // The panel needs the Game Center core and an unlock window beside it.
        new GameObject("GameCenter").AddComponent<GameCenterCore>();
        new GameObject("UnlockWindow").AddComponent<BuyOpenLevelWindow>();
        GameObject gui = GuiRoot("LevelPanel");
        var buttons = new List<SelectLevel>();
        for (int i = 1; i <= 3; i++)
        {
            // Names end in 1 to 3. The test expects the buttons to show levels 1 to 3 of the
            // chosen campaign in this order.
            var button = new GameObject("Button_Level_" + i);
            button.transform.parent = gui.transform;
            button.AddComponent<AccessPanelScript>().material = new Material(Shader.Find("GUI"));
            Label(button, "Label");
            // Each button has three star planes, a lock plane and two background planes. Shown()
            // reads whether a plane's renderer is enabled.
            foreach (string part in new[] { "X_Red_Small_01", "X_Red_Small_02", "X_Red_Small_03", "Button_Level_Lock", "Button_Level_Brown", "Button_Level_Blue" })
            {
                var child = new GameObject(part);
                child.transform.parent = button.transform;
                child.AddComponent<MeshRenderer>();
            }
            buttons.Add(button.AddComponent<SelectLevel>());
        }
        // LevelHUDLoad is added after the three buttons exist under the root.
        gui.AddComponent<LevelHUDLoad>();
        Label(gui, "Stars");
        Label(gui, "CampaignScore");
        gui.SetActive(true);
        return buttons;
    }

    static bool Shown(SelectLevel button, string part)
    {
        // Transform.FindChild looks only at direct children, which is where MenuLevelPanel puts
        // every part.
        return button.transform.FindChild(part).GetComponent<MeshRenderer>().enabled;
    }

    [Fact]
    public void ACampaignFillsItsLevelButtonsAndAnOpenLevelLoadsWhileALockedOneAsksToBuy()
    {
        List<SelectLevel> buttons = MenuLevelPanel();
        Player.Step(2);
        aLevelMemory levels = GameToolsFactory.Instanse.LevelScoreManager;
        // Level 1 gets score 900 and 2 stars. The campaign labels and the first button's stars
        // should reflect them.
        levels.SaveLevelscore("Level_1_1", 900);
        levels.SetCountStars("Level_1_1", 2);
        var info = new GameObject("CampaignInfo").AddComponent<CampainInfo>();
        info.typeCampaign = TypeCampaign.First;
        info.StarsLabel = GameObject.Find("Stars").GetComponent<AccessTextScript>();
        info.ScoreLabel = GameObject.Find("CampaignScore").GetComponent<AccessTextScript>();
        // One step lets the campaign info fill its labels.
        Player.Step(1);
        Assert.Equal("2", LabelText("Stars"));
        Assert.Equal("900", LabelText("CampaignScore"));

        Manager.MessageCall(this, Name.Click_Campaign_1.ConvertToString());
        // The first two levels show their numbers. The third, locked level shows an empty label.
        Assert.Equal(new[] { "1", "2", "" }, buttons.ConvertAll(b => b.GetComponentInChildren<AccessTextScript>().text));
        // Two stars are shown: the second star plane is on and the third is off.
        Assert.True(Shown(buttons[0], "X_Red_Small_02") && !Shown(buttons[0], "X_Red_Small_03"));
        // The completed level shows the brown plane. The open but unplayed second level shows
        // blue. The third shows the lock.
        Assert.True(Shown(buttons[0], "Button_Level_Brown") && !Shown(buttons[0], "Button_Level_Lock"));
        Assert.True(Shown(buttons[1], "Button_Level_Blue") && !Shown(buttons[1], "Button_Level_Lock"));
        Assert.True(Shown(buttons[2], "Button_Level_Lock") && !Shown(buttons[2], "Button_Level_Blue"));
        Assert.True(FSMCore.GetStateCondition(FSM2VisualStudio.Comix.OFF));

        bool windowOpened = false;
        TypeCampaign bought = TypeCampaign.none;
        Manager.MessageRegister(this, Name.Shop_ApplayWindow_Open.ToString(), () => windowOpened = true);
        Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyUnlock.ToString(), t => bought = t);
        // Selecting the locked level asks to buy it. Confirming the purchase is expected to send
        // the unlock for campaign First.
        buttons[2].OnSelectLevelHandler();
        Assert.True(windowOpened);
        Manager.MessageCall(this, Name.Shop_ApplayWindow_Buy.ToString());
        Assert.Equal(TypeCampaign.First, bought);

        bool beforeLoad = false, told = false, stale = false;
        Manager.MessageRegister(this, Name.SceneManager_BeforeLoadNewScene.ConvertToString(), () => beforeLoad = true);
        // The campaign-2 handler is registered before loading and called after it. `stale` stays
        // false only if the load removed it.
        Manager.MessageRegister(this, Name.Click_Campaign_2.ConvertToString(), () => stale = true);
        // Captures the FSM loading state at the moment the listener runs, so `told` shows it was
        // already set then.
        OnLevelWasLoadedDelegate listener = () => told = FSMCore.GetStateCondition(FSM2VisualStudio.LOADING.OnSceneWasLoaded);
        SceneManager.AddOnLevelWasLoadListner(listener);
        buttons[1].OnSelectLevelHandler();
        Player.Step(3);
        SceneManager.RemOnLevelWasLoadListner(listener);
        Manager.MessageCall(this, Name.Click_Campaign_2.ConvertToString());
        Assert.Equal("Level_2_1", Application.loadedLevelName);
        Assert.True(beforeLoad && told);
        Assert.False(stale);
    }

    [Fact]
    public void ABallsImpactLowersABlocksLifeSwapsItsMaterialScoresAndAtZeroRewardsAndDestroys()
    {
        LoadFromMenu("Level_1_1");
        Vector3 at = new Vector3(6, 0.5f, 20);
        DeathObject block = Deadly("Block", at, 100, false);
        var damages = new List<int>();
        int rewarded = 0;
        // Records the score each damage message carries.
        Manager.MessageRegister<Pirates.ObjectDamageInfo>(this, Pirates.DamageObserverCmd.OnObjectDamage.ToString(), d => damages.Add(d.score));
        Manager.MessageRegister<CoinInfo>(this, CoinsCommand.RewardCoins.ToString(), c => rewarded = c.count);
        Player.Step(2);

        // The ball is destroyed after 0.2 s, so it cannot strike again while the next ball is set
        // up.
        Object.Destroy(Ball(at, new Vector3(0, 0, 30), 1), 0.2f);
        Run(0.2f);
        // A 30 m/s ball of mass 1 takes 100 to 70. The score is 150, five times the life lost.
        Assert.Equal(70f, block.Life, 1);
        Assert.Equal("75", block.renderer.sharedMaterial.name);
        Assert.Equal(new[] { 150 }, damages);

        // The block's current position is used because the first hit may have moved it. A 40 m/s
        // ball takes 70 to 30 and scores 200.
        Object.Destroy(Ball(block.transform.position, new Vector3(0, 0, 40), 1), 0.2f);
        Run(0.2f);
        Assert.Equal(30f, block.Life, 1);
        Assert.Equal("50", block.renderer.sharedMaterial.name);

        // The 80 m/s ball kills the block's remaining 30 life. The death pays Deadly's 5 coins and
        // destroys the object.
        Ball(block.transform.position, new Vector3(0, 0, 80), 1);
        Run(1);
        Assert.Equal(new[] { 150, 200 }, damages.GetRange(0, 2));
        Assert.Equal(5, rewarded);
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(block == null);
        // The score manager's total must equal the sum of every damage score sent.
        Assert.Equal(damages.Sum(), ScoreManagerNm.Instance.Score);
    }

    /// The "Achievement" prefab the game loads: the manager and one achievement whose stages come
    /// at counts 1, 2, 3, ...
    static void AchievementPrefab<T>(params Name[] stages) where T : Pirates.Achievements.BaseGameAchievement
    {
        // Registered under "Achievement", it replaces the prefab the constructor registered.
        var prefab = Player.Prefab("Achievement");
        prefab.AddComponent<AchievementManager>();
        // Stage i gets the count i + 1. With three stages the counts are 1, 2 and 3.
        prefab.AddComponent<T>().countToGetStage = stages.Select((stage, i) => new Pirates.Achievements.GameAchievementInfo(stage, i + 1)).ToList();
        Player.RegisterResource("Achievement", prefab);
    }

    void Watch(List<Name> shown, params Name[] stages)
    {
        // Each handler captures its own loop variable, so each one adds the name it was registered
        // for.
        foreach (Name stage in stages)
            Manager.MessageRegister(this, stage.ConvertToString(), () => shown.Add(stage));
    }

    [Fact]
    public void AStreakRaisesTheCannoneerStageRewardsAndPostsItAndTheProgressSurvivesALoad()
    {
        // Three Cannoneer stages at counts 1, 2 and 3.
        AchievementPrefab<CannoneerAchievement>(Name.Achievement_Cannoneer_1, Name.Achievement_Cannoneer_2, Name.Achievement_Cannoneer_3);
        LoadFromMenu("Level_1_1");
        var shown = new List<Name>();
        Watch(shown, Name.Achievement_Cannoneer_1, Name.Achievement_Cannoneer_2);

        // One saved-balls event, then victory, is expected to reach stage 1 only.
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        Assert.Equal(new[] { Name.Achievement_Cannoneer_1 }, shown);
        Assert.True(Posted("First_Cannoneer_1"));
        // The campaign-1 progress key must now hold a non-empty value.
        Assert.NotEqual("", PlayerPrefs.GetString("FirstCannoneer", ""));

        SceneManager.Instance.LoadLevel("Level_2_1");
        Player.Step(3);
        // The watchers are registered again after the load, so stage announcements in Level_2_1
        // are collected too.
        Watch(shown, Name.Achievement_Cannoneer_1, Name.Achievement_Cannoneer_2);
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        // One more saved-balls win in the next level reaches stage 2.
        Assert.Equal(new[] { Name.Achievement_Cannoneer_1, Name.Achievement_Cannoneer_2 }, shown);
        Assert.True(Posted("First_Cannoneer_2"));

        Manager.MessageCall(this, Name.Click_RestartLevel.ConvertToString());
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        // After the restart, a third saved-balls win announces nothing new.
        Assert.Equal(2, shown.Count);

        // A new session: a fresh manager loads the stored stage, so the same streak earns nothing.
        Object.DestroyImmediate(Pirates.Achievements.AchievementManagerNm.GetInstanse().gameObject);
        LoadFromMenu("Level_1_1");
        // Only stage 2 is watched. Two saved-balls events before victory would reach stage 2 again
        // if the stored stage were not loaded.
        Manager.MessageRegister(this, Name.Achievement_Cannoneer_2.ConvertToString(), () => shown.Add(Name.Achievement_Cannoneer_2));
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        Assert.Equal(2, shown.Count);
    }

    [Fact]
    public void ShowingAllAchievementsInALevelKeepsThisCampaignsProgress()
    {
        AchievementPrefab<CannoneerAchievement>(Name.Achievement_Cannoneer_1, Name.Achievement_Cannoneer_2, Name.Achievement_Cannoneer_3);
        LoadFromMenu("Level_1_1");
        var shown = new List<Name>();
        Watch(shown, Name.Achievement_Cannoneer_1);
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        // Keeps the campaign-1 value stored after earning stage 1.
        string first = PlayerPrefs.GetString("FirstCannoneer", "");

        Manager.MessageCall(this, Name.Achievement_ShowAll.ConvertToString()); // the second campaign has nothing stored
        // Showing all achievements leaves this campaign's stored value unchanged.
        Assert.Equal(first, PlayerPrefs.GetString("FirstCannoneer", ""));
        shown.Clear();
        Manager.MessageCall(this, Name.OnSaveBalls.ConvertToString());
        Manager.MessageCall(this, Name.Show_VictoryWindow.ConvertToString(), 1000);
        Run(1.5f);
        Assert.Empty(shown); // the stage this campaign holds is not earned twice
        Assert.Equal(first, PlayerPrefs.GetString("FirstCannoneer", ""));
    }

    static bool Posted(string achievement)
    {
        // An achievement counts as posted if the service already holds it or the Game Center core
        // has it queued to post.
        return GameCenter.Service.achievements.Contains(achievement) || GameCenterCore.Instance.achievmentsForPost.Contains(achievement);
    }

    [Fact]
    public void AFoundLocationOpensItsPlacesAndItsWorldPartsGeoLevels()
    {
        // Rebuilds the catalogue with the geo campaign, adding Level_1_3 and Level_2_3.
        Catalogue(true);
        aLevelMemory levels = GameToolsFactory.Instanse.LevelScoreManager;
        levels.ClearAllScore();
        var finder = new GameObject("Geolocation");
        finder.SetActive(false);
        Location location = finder.AddComponent<Location>();
        LocationFinder find = finder.AddComponent<LocationFinder>();
        // The Europe rect spans x −10 to 40 and y 35 to 70. The Coliseum rect spans x 12 to 13 and
        // y 41.5 to 42.5, inside Europe, so one point can fall in both.
        foreach (var part in new[] { ("Europe", WorldPart.Type.Europe, new Rect(-10, 35, 50, 35)), ("Coliseum", WorldPart.Type.None, new Rect(12, 41.5f, 1, 1)) })
        {
            var area = new GameObject(part.Item1);
            area.transform.parent = finder.transform;
            WorldPart worldPart = area.AddComponent<WorldPart>();
            worldPart.type = part.Item2;
            worldPart.area = part.Item3;
        }
        var geo = finder.AddComponent<GeolocationAchievement>();
        geo.GeoLocation = location;
        geo.GeoLocationFinder = find;
        finder.SetActive(true);
        bool refreshed = false;
        // The test expects the open-levels-purchased message to be sent once levels are opened.
        Manager.MessageRegister(this, Name.Shop_PurcharaseOpetLevelsDone.ConvertToString(), () => refreshed = true);
        Player.Step(2);

        FSMCore.SetStateOn(FSMStates.Game_InDebriefing, this); // the location service is off
        Player.Step(2);
        // With no location set, entering debriefing opens neither geo level.
        Assert.False(levels.GetLevelInfo("Level_1_3").IsOpen || levels.GetLevelInfo("Level_2_3").IsOpen);

        // 12.49 and 41.89 fall in the Coliseum rect's x and y ranges. The test expects the
        // Coliseum place found and both the place's and the world part's geo levels opened.
        Player.SetLocation(41.89f, 12.49f);
        // Going back into play and then into debriefing lets debriefing run its check again, now
        // with the location set.
        FSMCore.SetStateOn(FSMStates.Game_InPlay, this);
        FSMCore.SetStateOn(FSMStates.Game_InDebriefing, this);
        Player.Step(2);
        Assert.True(levels.GetLevelInfo("Level_1_3").IsOpen && levels.GetLevelInfo("Level_2_3").IsOpen);
        Assert.Equal("Coliseum", find.curLoc.name);
        Assert.True(geo.IsOpenLocation(TypeCampaign.Coliseum) && geo.IsOpenLocation(TypeCampaign.Europe));
        Assert.True(refreshed);
        Assert.False(levels.GetLevelInfo("Level_1_1").IsOpen && levels.GetLevelInfo("Level_2_1").IsOpen);
    }

    [Fact]
    public void TheFireButtonTurnsTheSightOnThenShootsAtItsHitPointAndTheJoystickSteersIt()
    {
        LoadFromMenu("Level_1_1");
        // The tags are how the game finds the two cameras. The sight camera sits at z = 0, facing
        // the pirate at z = 20.
        Camera around = new GameObject("GameCamera").AddComponent<Camera>();
        around.tag = "GUI_CameraAround";
        Camera sight = new GameObject("SightCamera").AddComponent<Camera>();
        sight.tag = "Game_SightCamera";
        sight.transform.position = new Vector3(0, 0.5f, 0);
        var aim = new GameObject("Sight");
        aim.SetActive(false);
        // Joystick freedom of 30 on each axis is set before the sight activates.
        aim.AddComponent<AdvancedSight>().freedomJoystic = new Vector2(30, 30);
        aim.SetActive(true);
        Run(1.1f); // the fire button waits 1 s between presses
        var shots = new List<Vector3>();
        // Collects the hit point of every shot sent through the sight.
        UIMessages.Sight.SightShootReg(this, (int ball, Vector3 at, bool bonus) => shots.Add(at), false);

        Manager.MessageCall(this, Name.Click_FireButton.ConvertToString());
        Player.Step(1);
        // The first press only switches views: the sight camera turns on and the surrounding
        // camera turns off.
        Assert.True(sight.enabled && !around.enabled);
        Run(1.1f);
        Manager.MessageCall(this, Name.Click_FireButton.ConvertToString());
        Assert.Single(shots);
        // The pirate's unit box collider is centred at z = 20, so its front face is at z = 19.5.
        Assert.Equal(19.5f, shots[0].z, 1);
        Assert.InRange(shots[0].x, -0.5f, 0.5f); // on the pirate, the sight swaying
        Assert.False(sight.enabled);
        // The catalogue gives each level one ball, so the single shot empties the pool.
        Assert.True(SceneResourse.Instanse.IsEmptyBalls);

        Run(1.1f);
        Manager.MessageCall(this, Name.Click_FireButton.ConvertToString());
        // Half-right joystick input should turn the sight more than 5° around y within 0.2 s.
        UIMessages.Sight.ChangeSightJoysticCall(this, new Vector2(0.5f, 0));
        Run(0.2f);
        Assert.True(sight.transform.localEulerAngles.y > 5);
    }

    [Fact]
    public void FootprintsStampEveryEnabledFootprintComponentOnTheGround()
    {
        var ground = new GameObject("Ground");
        ground.SetActive(false);
        // The ground needs its own camera, because the test reads its target texture to see
        // stamps.
        ground.AddComponent<Camera>();
        ground.AddComponent<BoxCollider>().size = new Vector3(10, 1, 10);
        ground.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        ground.AddComponent<Footprints>().footprintsShader = Shader.Find("Footprints");
        ground.SetActive(true);
        var foot = new GameObject("Foot");
        // The foot is 3 m above the 10×10 ground box.
        foot.transform.position = new Vector3(1, 3, 1);
        FootprintComponent print = foot.AddComponent<FootprintComponent>();
        print.printTexture = new Texture2D(64, 64);

        Player.Step(1);
        // The texture after the first step is compared with the one after the second.
        RenderTexture stamped = ground.camera.targetTexture;
        Player.Step(1);
        Assert.NotNull(stamped);
        Assert.NotSame(stamped, ground.camera.targetTexture); // each stamp swaps the buffers
        // With the only footprint disabled, two more steps must leave the same target texture in
        // place.
        print.enabled = false;
        stamped = ground.camera.targetTexture;
        Player.Step(2);
        Assert.Same(stamped, ground.camera.targetTexture);
    }

    [Fact]
    public void AFireBallSetsABlockBurningWhichLosesLifeOverTimeUntilDestroyed()
    {
        // Registers the burning material the block switches to.
        Player.RegisterResource("FX/blocks_fire", new Material(Shader.Find("Fire")) { name = "fire" });
        LoadFromMenu("Level_1_1");
        Vector3 at = new Vector3(6, 0.5f, 20);
        DeathObject block = Deadly("Block", at, 10, false, true);
        Player.Step(1);
        // A 2 m/s ball starts 2 m before the block, so it arrives after about 1 s. The 1.2 s run
        // covers that. Fire power 5 is the burn rate the later check expects.
        Ball(at, new Vector3(0, 0, 2), 0.1f).AddComponent<FireBallController>().firePower = 5;
        Run(1.2f);

        Assert.True(block.GetComponent<FiredObject>().isOnFire);
        // StartsWith is used because the material on the renderer may carry a suffix after "fire".
        Assert.StartsWith("fire", block.renderer.sharedMaterial.name);
        float life = block.Life;
        Run(0.4f);
        // 0.4 s at 5 life a second is 2 life, and the range allows ±0.2.
        Assert.InRange(life - block.Life, 1.8f, 2.2f); // 5 a second
        // About 8 life remains, which takes 1.6 s at 5 a second, so 2 s is enough to burn the
        // block out.
        Run(2);
        Assert.True(block == null);
    }
}
