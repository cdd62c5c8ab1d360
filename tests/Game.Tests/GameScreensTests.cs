// The GUI jobs that rest on the game's classes: the Obvobex actions that load levels
// and screens, the game's joystick, the GUI re-subscriber, the reward action and the DeathObject
// executor, run on scenes built as the game's scenes hold them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Obvobex.AGUI.Action;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.AGUI.MonoBehaviours;
using Pirates.Tool;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact builds its own scene, runs actions through a handler as a button would, and reads the
/// result from the loaded level, the FSM states or the message log.
/// </summary>
public class GameScreensTests : PlayerTest
{
    /// <summary>
    /// Unlike the effects tests, these flags have no Static, so Set and the field lookups here
    /// reach instance fields only.
    /// </summary>
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Holds, in arrival order, the enum name of each message that Listen subscribed to.
    /// </summary>
    readonly List<string> log = new List<string>();

    public GameScreensTests()
    {
        Manager.ClearListeners();
        ACCESS.Message.Manager.ClearListeners();
        // The FSM and both message managers are reset before every fact, so state from an earlier
        // fact cannot leak in.
        FSMCore.GetActiveFSMStatesList();
        FSMCore.ClearAllStates();
        Catalogue();
        // Each registered scene builds a MainGUI when it loads, so every level the facts load has
        // scene resources.
        Player.RegisterScene(1, "MainScreen_new", MainGui);
        Player.RegisterScene(2, "Level_1_1", MainGui);
        Player.RegisterScene(3, "Level_2_1", MainGui);
        GameToolsFactory.Instanse.LevelScoreManager.ClearAllScore();
        Manager.ClearListeners(); // a shop made just now by the first use of the factory answers nothing here
    }

    /// The level catalogue: one campaign of two levels, one bomb item in the shop.
    static void Catalogue()
    {
        var catalogue = ScriptableObject.CreateInstance<CannonBallsSceneController>();
        // One campaign, First, whose event is Click_Campaign_1. Both levels belong to it, which is
        // why returning from Level_1_1 to the level menu ends on Click_Campaign_1.
        catalogue.Compaigns = new List<Compaign>
        {
            new Compaign { eventToCall = Name.Click_Campaign_1, typeCampaign = TypeCampaign.First, type = TypeCompaignLevel.Compaign },
        };
        var scenes = new[] { "Level_1_1", "Level_2_1" }.Select(n => new CannonBallsSceneController.Scene
        {
            sceneName = n, typeLevel = TypeCampaign.First, localization = new List<SerializationData>(),
            ballsPool = new List<CannonBallsSceneController.Ball>(),
        }).ToArray();
        typeof(CannonBallsSceneController).GetField("Scenes", Any).SetValue(catalogue, scenes);
        catalogue.soundsByType = new CannonBallsSceneController.SoundsByType[0];
        catalogue.extraSounds = new List<GameObject>();
        catalogue.OnTargetSounds = new List<GameObject>();
        catalogue.OnTargetLaughSounds = new List<GameObject>();
        catalogue.UnlockLevelPrice = new List<UnlockLevelItem>();
        catalogue.unlocTextLocalization = new List<SerializationData>();
        // This single PowerUp at price 10 is the item that the item buttons in
        // SelectActionsForwardToTheirButtonsScripts are expected to buy.
        catalogue.shopItems = new List<Item> { new Item { nameType = TypeItem.PowerUp, price = 10 } };
        Player.RegisterResource("CannonBallsSceneController", catalogue);
    }

    /// The scene's MainGUI object: the scene resources.
    static void MainGui()
    {
        var gui = new GameObject("MainGUI");
        gui.SetActive(false);
        gui.tag = "MainGUI";
        gui.AddComponent<AudioSource>().clip = new AudioClip();
        gui.AddComponent<SceneResourse>().version = "";
        gui.SetActive(true);
    }

    void Listen(Name name)
    {
        // Each call adds one more subscription. The message key is the converted name, but the log
        // records the enum name.
        Manager.MessageRegister(this, name.ConvertToString(), () => log.Add(name.ToString()));
    }

    static T Action<T>(System.Action<T> set = null) where T : ObvobexGUIActionBase
    {
        T action = ScriptableObject.CreateInstance<T>();
        if (set != null) set(action);
        return action;
    }

    // Runs the actions through a handler on go, as its trigger would.
    static void Run(GameObject go, params ObvobexGUIActionBase[] actions)
    {
        // An existing handler is reused, so calling Run again on the same object replaces its
        // action list rather than adding handlers. OnEvent runs the actions at once.
        ObvobexGuiOnRelease handler = go.GetComponent<ObvobexGuiOnRelease>() ?? go.AddComponent<ObvobexGuiOnRelease>();
        handler.actions = actions.ToList();
        handler.OnEvent();
    }

    // The same for the ACCESS variants (the *_1 actions), which are components of go.
    static void RunAccess(GameObject go, params ACCESS.Action.AccessActionBase[] actions)
    {
        // The ACCESS handler is reused in the same way.
        AccessEventHandler handler = go.GetComponent<AccessEventHandler>() ?? go.AddComponent<AccessEventHandler>();
        handler.actions = actions.ToList();
        handler.OnEvent();
    }

    static T Access<T>(GameObject go, System.Action<T> set = null) where T : ACCESS.Action.AccessActionBase
    {
        // ACCESS actions are components, so they are added to go and must be on the object
        // RunAccess is given.
        T action = go.AddComponent<T>();
        if (set != null) set(action);
        return action;
    }

    void Load(string level)
    {
        // Two frames after asking for the level, the facts read Application.loadedLevelName as the
        // loaded scene.
        Application.LoadLevel(level);
        Player.Step(2);
    }

    [Fact]
    public void LoadLevelAndScreenLoaderActionsLoadThroughTheSceneManagerAndRunTheNextScreensCommands()
    {
        Load("Level_1_1");
        var button = new GameObject("Button");
        // The button survives every load below, so it can keep running actions from level to
        // level.
        Object.DontDestroyOnLoad(button);

        // Through SceneManager, the scene is told before it goes; a simple load tells nobody.
        Listen(Name.SceneManager_BeforeLoadNewScene);
        Run(button, Action<ObvobexGuiAction_LoadLevel>(a => a.levelName = "Level_2_1"));
        Player.Step(2);
        Assert.Equal("Level_2_1", Application.loadedLevelName);
        Assert.Equal(new[] { "SceneManager_BeforeLoadNewScene" }, log);
        // A SceneManager load clears every subscription, as the resubscribe fact shows. The
        // listener is therefore added again, and the log staying at one entry means the simple
        // load sent nothing.
        Listen(Name.SceneManager_BeforeLoadNewScene);
        Run(button, Action<ObvobexGuiAction_LoadLevel>(a => { a.levelName = "Level_1_1"; a.simpleLoad = true; }));
        Player.Step(2);
        Assert.Equal("Level_1_1", Application.loadedLevelName);
        Assert.Single(log);

        // The ACCESS variant waits until the level can load, then loads it.
        RunAccess(button, Access<ObvobexGuiAction_LoadLevel_1>(button, a => a.levelName = "Level_2_1"));
        // The ACCESS load gets three frames.
        Player.Step(3);
        Assert.Equal("Level_2_1", Application.loadedLevelName);

        // Back to the level menu from a campaign level: the menu opens on the campaign's levels.
        log.Clear();
        Listen(Name.LoadMainMenu);
        Run(button, Action<ObvobexGuiAction_ScreenLoader>(a => a.loadScreen = ObvobexGuiAction_ScreenLoader.Screens.LevelMenu));
        // The screen loader sends LoadMainMenu at once, with no step.
        Assert.Equal(new[] { "LoadMainMenu" }, log);
        // The main screen is loaded through SceneManager, which clears subscriptions, so
        // Click_Campaign_1 is listened for only afterwards.
        SceneManager.Instance.LoadLevel("MainScreen_new");
        Player.Step(1);
        Listen(Name.Click_Campaign_1);
        Run(0.2f);
        // After 0.2 s the level screen, the campaign and standard-level states must be on, and the
        // last message must be the campaign's own event.
        Assert.True(FSMCore.GetStateCondition(FSMStates.OnScreen_Levels) && FSMCore.GetStateCondition(FSMStates.In_Campaigns));
        Assert.True(FSMCore.GetStateCondition(FSM2VisualStudio.StandartLevels));
        Assert.Equal("Click_Campaign_1", log.Last());

        // The ACCESS variant, to the campaigns screen: its states come after their delays.
        Load("Level_1_1");
        RunAccess(button, Access<ObvobexGuiAction_ScreenLoader_1>(button, a => a.loadScreen = ObvobexGuiAction_ScreenLoader_1.Screens.CampaignMenu));
        SceneManager.Instance.LoadLevel("MainScreen_new");
        Player.Step(1);
        // One frame after the load only From_Game is set. OnScreen_Campaigns and From_Outro_Exit
        // must follow within 0.2 s.
        Assert.True(FSMCore.GetStateCondition(FSMStates.From_Game));
        Assert.False(FSMCore.GetStateCondition(FSMStates.OnScreen_Campaigns));
        Run(0.2f);
        Assert.True(FSMCore.GetStateCondition(FSMStates.OnScreen_Campaigns) && FSMCore.GetStateCondition(FSMStates.From_Outro_Exit));
    }

    /// An inactive ACCESS GUI root filling the screen (camera, one bitmap font) for the widgets.
    static AccessGUIScript GuiRoot()
    {
        // The camera is orthographic at z −10. The root is returned inactive with fill ALL, so
        // widgets added under it are laid out against the whole screen once the caller activates
        // it.
        var camGo = new GameObject("GuiCamera");
        Camera cam = camGo.AddComponent<Camera>();
        cam.orthographic = true;
        camGo.transform.position = new Vector3(0, 0, -10);
        camGo.AddComponent<AccessGuiCamera>();
        var res = new GameObject("GuiResources");
        res.SetActive(false);
        AccessFontsScript fonts = res.AddComponent<AccessFontsScript>();
        fonts.fontMaterial = new Material(Shader.Find("GUI"));
        var chars = new System.Text.StringBuilder();
        // The font holds the space, the minus sign and the digits, each an 8x16 glyph advancing 10
        // pixels.
        foreach (char c in " -0123456789")
            chars.AppendFormat("<char id=\"{0}\" x=\"0\" y=\"0\" width=\"8\" height=\"16\" xoffset=\"0\" yoffset=\"0\" xadvance=\"10\" page=\"0\" chnl=\"15\"/>", (int)c);
        string xml = "<font><info size=\"20\"/><common lineHeight=\"20\" scaleW=\"64\" scaleH=\"64\"/><pages><page id=\"0\" file=\"f.png\"/></pages><chars>" + chars + "</chars><kernings/></font>";
        fonts.fonts.Add(new AccessBmFont.FontData { name = "normal", texture = new Texture2D(64, 64), infoFile = Player.TextAsset("normal", xml) });
        res.AddComponent<AccessGUIAtlasesScript>().atlasMaterial = new Material(Shader.Find("GUI"));
        res.SetActive(true);
        var root = new GameObject("GUI");
        root.SetActive(false);
        AccessGUIScript gui = root.AddComponent<AccessGUIScript>();
        gui.guiCamera = cam;
        gui.skin = ScriptableObject.CreateInstance<GUISkin>();
        gui.fonts = fonts;
        gui.guiAtlases = res.GetComponent<AccessGUIAtlasesScript>();
        gui.fill = AccessLayoutScript.Fill.ALL;
        gui.material = new Material(Shader.Find("GUI"));
        return gui;
    }

    /// A menu level button as the level panel holds one: its label, stars and plates.
    static GameObject LevelButton(AccessGUIScript gui)
    {
        var button = new GameObject("Button_Level_1");
        button.transform.parent = gui.transform;
        button.AddComponent<AccessPanelScript>().material = new Material(Shader.Find("GUI"));
        var label = new GameObject("Label");
        label.transform.parent = button.transform;
        label.AddComponent<AccessTextScript>().material = new Material(Shader.Find("GUI"));
        foreach (string part in new[] { "X_Red_Small_01", "X_Red_Small_02", "X_Red_Small_03", "Button_Level_Lock", "Button_Level_Brown", "Button_Level_Blue" })
        {
            var child = new GameObject(part);
            child.transform.parent = button.transform;
            child.AddComponent<MeshRenderer>();
        }
        // SelectLevel is added after its children exist, so it finds the label and plates when it
        // starts.
        button.AddComponent<SelectLevel>();
        return button;
    }

    [Fact]
    public void SelectActionsForwardToTheirButtonsScripts()
    {
        Load("MainScreen_new");
        new GameObject("GameCenter").AddComponent<GameCenterCore>();
        AccessGUIScript gui = GuiRoot();
        GameObject level = LevelButton(gui), levelToo = LevelButton(gui);
        gui.gameObject.SetActive(true);
        Player.Step(1);
        // Both buttons name the same level, and each action must send OnLoadLevel once before the
        // level loads.
        level.GetComponent<SelectLevel>().SetLevelName = "Level_1_1";
        levelToo.GetComponent<SelectLevel>().SetLevelName = "Level_1_1";
        Listen(Name.OnLoadLevel);
        Run(level, Action<ObvobexGuiAction_SelectLevel>());
        RunAccess(levelToo, Access<ObvobexGuiAction_SelectLevel_1>(levelToo));
        Assert.Equal(new[] { "OnLoadLevel", "OnLoadLevel" }, log);
        Player.Step(2);
        Assert.Equal("Level_1_1", Application.loadedLevelName);

        // An item button buys and uses its item.
        var used = new List<Item>();
        Manager.MessageRegister<Item>(this, ShopCommand.BuyAndUseItem.ToString(), used.Add);
        var items = new List<GameObject>();
        foreach (int i in new[] { 0, 1 })
        {
            var go = new GameObject("Item");
            // Each item object stays inactive until its type and icon are set, so SelectItemNm
            // starts with them.
            go.SetActive(false);
            go.AddComponent<BoxCollider>();
            SelectItemNm item = go.AddComponent<SelectItemNm>();
            item.typeItem = TypeItem.PowerUp;
            item.icon = go.AddComponent<MeshRenderer>();
            go.SetActive(true);
            items.Add(go);
        }
        Player.Step(1);
        Run(items[0], Action<ObvobexGuiAction_SelectItem>());
        RunAccess(items[1], Access<ObvobexGuiAction_SelectItem_1>(items[1]));
        Assert.Equal(2, used.Count);
        // Both buttons must pass the catalogue's shop item, a PowerUp at price 10, to
        // BuyAndUseItem.
        Assert.True(used.All(u => u.nameType == TypeItem.PowerUp && u.price == 10));
    }

    [Fact]
    public void DontDestroyMeKeepsItsObjectAcrossALoad()
    {
        Load("Level_1_1");
        // lost gets no action, so the load must destroy it, while both kept objects survive.
        GameObject kept = new GameObject("Kept"), keptToo = new GameObject("KeptToo"), lost = new GameObject("Lost");
        Run(kept, Action<ObvobexGuiActionDontDestroyMe>());
        RunAccess(keptToo, Access<ObvobexGuiActionDontDestroyMe_1>(keptToo));
        Load("Level_2_1");
        Assert.True(kept != null && keptToo != null);
        Assert.True(lost == null);
    }

    // Holds one message subscription from Awake, as the GUI's scripts do.
    public class Subscriber : MonoBehaviour
    {
        public int pings;
        /// <summary>
        /// The subscription is made only in Awake. Once a load clears it, only something that
        /// subscribes the object again brings it back.
        /// </summary>
        void Awake() { Manager.MessageRegister(this, "Ping", () => pings++); }
    }

    [Fact]
    public void ResetGuiSubscribesResubscribesItsSubtreeAfterALoad()
    {
        Load("Level_1_1");
        var subscribers = new List<Subscriber>();
        foreach (System.Type reset in new[] { typeof(ResetGuiSubscribes), typeof(ResetGuiSubscribes_1) })
        {
            var root = new GameObject("Gui");
            root.AddComponent(reset);
            var child = new GameObject("Widget");
            child.transform.parent = root.transform;
            subscribers.Add(child.AddComponent<Subscriber>());
            Object.DontDestroyOnLoad(root);
        }
        var alone = new GameObject("Alone").AddComponent<Subscriber>();
        Object.DontDestroyOnLoad(alone.gameObject);

        // Each reset root keeps its child's subscription alive across the load, and the single
        // ping must reach each child exactly once, so resubscribing does not double it. The lone
        // subscriber, with no reset above it, stays silent.
        SceneManager.Instance.LoadLevel("Level_2_1"); // clears every subscription
        Player.Step(2);
        Manager.MessageCall(this, "Ping");
        Assert.Equal(new[] { 1, 1 }, subscribers.Select(s => s.pings));
        Assert.Equal(0, alone.pings);
    }

    [Fact]
    public void RewardActionsAddTheirGoldToTheCoins()
    {
        CoinManager coins = GameToolsFactory.GetCoinManager();
        int before = coins.GetCountCoins();
        var button = new GameObject("Reward");
        Run(button, Action<RewardPlayerAction>());
        RunAccess(button, Access<RewardPlayerAction_1>(button, a => a.countRewardGold = 7));
        // The total is compared with the count taken before the run. The ACCESS action adds 7, so
        // the default RewardPlayerAction must add 107 − 7 = 100.
        Assert.Equal(before + 107, coins.GetCountCoins());
    }

    [Fact]
    public void TheGameJoystickSendsTheAccessJoysticksPosToTheSight()
    {
        AccessGUIScript gui = GuiRoot();
        GameObject root = gui.gameObject;
        var stickGo = new GameObject("Joystick");
        stickGo.transform.parent = root.transform;
        // The stick is 200 by 200 and centred. The facts take (600, 400) as the screen centre.
        AccessJoystickScript stick = stickGo.AddComponent<AccessJoystickScript>();
        stick.material = new Material(Shader.Find("GUI"));
        stick.width = 200; stick.height = 200; stick.addCollider = true;
        stick.alignHorizontal = AccessLayoutScript.AlignHorizontal.CENTER;
        stick.alignVertical = AccessLayoutScript.AlignVertical.CENTER;
        stickGo.AddComponent<GameJoystick>();
        root.SetActive(true);
        var sent = new List<Vector2>();
        UIMessages.Sight.ChangeSightJoysticReg(this, sent.Add);
        Player.Step(1);

        // 100 px right of the centre is half the stick's reach.
        Player.SetMouse(600, 400, 0);
        Player.Step(1);
        Player.SetMouse(700, 400, 0);
        Player.Step(1);
        Assert.Equal(0.5f, sent.Last().x, 4);
        Assert.Equal(stick.pos, sent.Last());
        // After the call without a button argument, the last value sent must be zero.
        Player.SetMouse(700, 400);
        Player.Step(1);
        Assert.Equal(Vector2.zero, sent.Last());
    }

    [Fact]
    public void TheLifeExecutorSetsItsDeathObjectsLifeFromItsTable()
    {
        var go = new GameObject("Block");
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        DeathObject death = go.AddComponent<DeathObject>();
        // The object starts at life 50, and the executor must set it to 20 from its table.
        death.life = 50;
        death.gameScore = new DeathObject.GameScore { score = 500 };
        death.objectType = new DeathObject.ObjectType { material = new PhysicMaterial("Wood") };
        death.onDeath = new DeathObject.DeathFx { onReceiveDamageSounds = new List<GameObject>(), variableDeathSounds = new List<GameObject>(), onDeathSoulSounds = new List<GameObject>() };
        death.onHit = new DeathObject.HitFx { activateToo = new Rigidbody[0] };
        death.distructionFx = new DeathObject.DistructionFx
        {
            corruptedMaterial = new Material(Shader.Find("Diffuse")) { name = "75" },
            corruptedMaterial1 = new Material(Shader.Find("Diffuse")) { name = "50" },
            corruptedMaterial2 = new Material(Shader.Find("Diffuse")) { name = "25" },
        };
        go.SetActive(true);

        var executor = Access<DeathObject_LifeExecutor>(go);
        System.Type t = typeof(DeathObject_LifeExecutor);
        // The target and the tables are private fields, so they are reached by reflection on the
        // executor component.
        t.GetField("targetDeathObject", Any).SetValue(executor, death);
        var table = (System.Collections.IList)t.GetField("itemTable", Any).GetValue(executor);
        // ItemTable is a non-public nested type, so Activator is told to use a non-public
        // constructor.
        object item = System.Activator.CreateInstance(t.GetNestedType("ItemTable", BindingFlags.NonPublic), true);
        Set(item, "itemNameUin", 2114240312);
        // itemNumber 1 matches the row with uin 1 below, whose Life of 20 is the value expected.
        Set(item, "itemNumber", 1);
        table.Add(item);
        var values = (System.Collections.IList)t.GetField("VariableDataFloatLifeItems", Any).GetValue(executor);
        // The row type is taken from the list's own generic argument.
        object row = System.Activator.CreateInstance(values.GetType().GetGenericArguments()[0], true);
        Set(row, "uin", 1);
        Set(row, "Life", 20f);
        values.Add(row);
        Player.Step(1);

        RunAccess(go, executor);
        Assert.Equal(20f, death.Life);
    }

    [Fact]
    public void SelectGeolocationAsksToBuyALockedPlaceAndSendsItsMessagesForAnOpenOne()
    {
        GameObject achievement = Player.Prefab("Achievement");
        achievement.AddComponent<AchievementManager>();
        achievement.AddComponent<GeolocationAchievement>();
        Player.RegisterResource("Achievement", achievement);
        // The message registrations below come after this load, since subscriptions made earlier
        // might not survive it.
        Load("MainScreen_new");
        AccessGUIScript gui = GuiRoot();
        var places = new List<GameObject>();
        foreach (int i in new[] { 0, 1 })
        {
            var place = new GameObject("Place");
            place.transform.parent = gui.transform;
            place.AddComponent<AccessPanelScript>().material = new Material(Shader.Find("GUI"));
            place.AddComponent<BoxCollider>();
            foreach (string part in new[] { "Button_Buy", "Lock", "X_Red_Small", "TextScore_3" })
            {
                var child = new GameObject(part);
                child.transform.parent = place.transform;
                child.AddComponent<MeshRenderer>();
            }
            foreach (string label in new[] { "TextScore_1", "TextScore_2" })
            {
                var child = new GameObject(label);
                child.transform.parent = place.transform;
                child.AddComponent<AccessTextScript>().material = new Material(Shader.Find("GUI"));
            }
            places.Add(place);
        }
        gui.gameObject.SetActive(true);
        Player.Step(1);
        var bought = new List<TypeCampaign>();
        Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyUnlock.ToString(), bought.Add);
        Listen(Name.Click_GEO_Other);
        Listen(Name.Click_Campaign_GEO);
        // The first place uses the ScriptableObject action for Coliseum, and the second uses the
        // component action for Europe. Both send Click_Campaign_GEO when open.
        var action = Action<ObvobexGuiAction_SelectGeolocation>(a => { a.typeCampaign = TypeCampaign.Coliseum; a.typeClickEvent = Name.Click_Campaign_GEO; });
        var access = Access<ObvobexGuiAction_SelectGeolocation_1>(places[1], a => { a.typeCampaign = TypeCampaign.Europe; a.typeClickEvent = Name.Click_Campaign_GEO; });
        Run(places[0], action);
        RunAccess(places[1], access);
        Player.Step(1);
        // While both places are locked, each run must ask to buy its own campaign, in run order,
        // and send no click names.
        Assert.Equal(new[] { TypeCampaign.Coliseum, TypeCampaign.Europe }, bought);
        Assert.Empty(log);
        Assert.True(places[0].transform.FindChild("Button_Buy").GetComponent<MeshRenderer>().enabled);

        // Once both campaigns are opened, each run must send Click_GEO_Other and then its click
        // event, with no further buy request.
        Manager.MessageCall(this, ShopCommand.OpenGeolocation.ToString(), TypeCampaign.Coliseum);
        Manager.MessageCall(this, ShopCommand.OpenGeolocation.ToString(), TypeCampaign.Europe);
        Run(places[0], action);
        RunAccess(places[1], access);
        Assert.Equal(new[] { "Click_GEO_Other", "Click_Campaign_GEO", "Click_GEO_Other", "Click_Campaign_GEO" }, log);
        Assert.Equal(2, bought.Count);
    }

    static void Set(object o, string field, object value)
    {
        // Sets an instance field by name, public or not. A static field or a missing name would
        // not be found here.
        o.GetType().GetField(field, Any).SetValue(o, value);
    }
}
