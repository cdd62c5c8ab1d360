// The shot through a Vizio graph to a hit and its damage label, the settings scripts, the
// scene effects and the geo location button, driven as their scenes hold them.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Pirates.Controll;
using Pirates.Tool;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes a new instance for every fact, so this constructor runs before each one. Each fact
/// builds its own scene objects and moves time itself with Player.Step (frames) or Run (seconds).
/// </summary>
public class GameEffectsTests : PlayerTest
{
    /// <summary>
    /// These flags cover static and instance members, public or not, so the reflection lookups
    /// below find the catalogue's "Scenes" field and Shader's static "globals" whatever their
    /// access.
    /// </summary>
    static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public GameEffectsTests()
    {
        // Drops every message subscription left by an earlier fact, so only this fact's listeners
        // answer.
        Manager.ClearListeners();
        // The catalogue stub has every list empty rather than null. Code that walks it then finds
        // no campaigns, scenes or sounds instead of failing on a missing list.
        var catalogue = ScriptableObject.CreateInstance<CannonBallsSceneController>();
        catalogue.Compaigns = new List<Compaign>();
        // "Scenes" is written through reflection with the Any flags, so it is reached whether or
        // not it is public.
        typeof(CannonBallsSceneController).GetField("Scenes", Any).SetValue(catalogue, new CannonBallsSceneController.Scene[0]);
        catalogue.soundsByType = new CannonBallsSceneController.SoundsByType[0];
        catalogue.extraSounds = new List<GameObject>();
        catalogue.OnTargetSounds = new List<GameObject>();
        catalogue.OnTargetLaughSounds = new List<GameObject>();
        catalogue.maxActiveScore = 5;
        // From here on, resource loads by this name get the stub instead of an asset. The geo
        // location fact replaces the "Achievement" resource registered below with one that also
        // carries GeolocationAchievement.
        Player.RegisterResource("CannonBallsSceneController", catalogue);
        var achievement = Player.Prefab("Achievement");
        achievement.AddComponent<AchievementManager>();
        Player.RegisterResource("Achievement", achievement);
    }

    /// A block of the graph, as VizioTests writes it: "pin=constant", "pin@reference", "pin<block.pin", "Trigger>block.Entry".
    static string B(string id, string type, params string[] items)
    {
        // A type with no dot gets the UnityEngineBlocks namespace. For example, B("copy",
        // "ObjectInstantiateDo", "originalIn@0") gives <block id='copy'
        // type='Obvobex.Vizio.UnityEngineBlocks.ObjectInstantiateDo'><pin name='originalIn'
        // ref='0'/></block>.
        var xml = new StringBuilder($"<block id='{id}' type='{(type.Contains('.') ? type : "Obvobex.Vizio.UnityEngineBlocks." + type)}'>");
        foreach (string item in items)
        {
            int i;
            // The markers are tested in the order '>', '<', '@', then '=', each only after the
            // first character. A constant holding any of the first three would be read as a
            // trigger, link or reference. An item must contain one of the four markers.
            if ((i = item.IndexOf('>')) > 0) xml.Append($"<trigger name='{item[..i]}' to='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('<')) > 0) xml.Append($"<pin name='{item[..i]}' from='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('@')) > 0) xml.Append($"<pin name='{item[..i]}' ref='{item[(i + 1)..]}'/>");
            else xml.Append($"<pin name='{item[..(i = item.IndexOf('='))]}'>{item[(i + 1)..]}</pin>");
        }
        return xml.Append("</block>").ToString();
    }

    /// The scene's MainGUI object: the scene resources, with the build's version.
    static SceneResourse MainGui(string version)
    {
        // The object stays inactive while its components are set up. SceneResourse's Awake and
        // OnEnable therefore run only at SetActive(true), after the version is set.
        var gui = new GameObject("MainGUI");
        gui.SetActive(false);
        gui.tag = "MainGUI";
        gui.AddComponent<AudioSource>().clip = new AudioClip();
        SceneResourse resources = gui.AddComponent<SceneResourse>();
        resources.version = version;
        gui.SetActive(true);
        return resources;
    }

    /// An inactive ACCESS GUI root (camera, one bitmap font), as GameTests builds it.
    static GameObject GuiRoot(string name)
    {
        // The root comes back inactive. The caller parents its widgets under it first and
        // activates it afterwards, as the settings fact does.
        Camera cam = TaggedCamera("GuiCamera", Vector3.zero, true);
        cam.gameObject.AddComponent<AccessGuiCamera>();
        var res = new GameObject("GuiResources");
        res.SetActive(false);
        AccessFontsScript fonts = res.AddComponent<AccessFontsScript>();
        fonts.fontMaterial = new Material(Shader.Find("GUI"));
        var chars = new StringBuilder();
        // The font knows only the ten digits, each an 8x16 glyph advancing 10 pixels. Each char id
        // is the character's code, so '0' gets id 48.
        foreach (char c in "0123456789")
            chars.AppendFormat("<char id=\"{0}\" x=\"0\" y=\"0\" width=\"8\" height=\"16\" xoffset=\"0\" yoffset=\"0\" xadvance=\"10\" page=\"0\" chnl=\"15\"/>", (int)c);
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

    static Camera TaggedCamera(string tag, Vector3 position, bool orthographic)
    {
        // The object's name and its tag are both the given string.
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = position;
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = orthographic;
        return cam;
    }

    /// A pirate as the inspector sets one up, standing still on its spot.
    static DeathObject Pirate(Vector3 position, float life)
    {
        // The object stays inactive until DeathObject's fields are filled, so its start-up code
        // sees them. With gravity off it does not fall. The 2x2x2 box placed at (0, 0.5, 20) spans
        // z 19 to 21.
        var go = new GameObject("Pirate");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        var clip = new AnimationClip { name = "idle" };
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(clip, "idle");
        animation.clip = clip;
        DeathObject death = go.AddComponent<DeathObject>();
        death.personage = true;
        death.life = life;
        death.gameScore = new DeathObject.GameScore { score = 1000 };
        death.objectType = new DeathObject.ObjectType();
        // Each sound list is empty rather than null, so a hit or death finds no sounds to play.
        death.onDeath = new DeathObject.DeathFx { onReceiveDamageSounds = new List<GameObject>(), variableDeathSounds = new List<GameObject>(), onDeathSoulSounds = new List<GameObject>() };
        death.onHit = new DeathObject.HitFx { activateToo = new Rigidbody[0] };
        death.distructionFx = new DeathObject.DistructionFx();
        go.SetActive(true);
        return death;
    }

    /// <summary>
    /// This fact traces one shot. The sight message starts the ship's graph, the graph clones and
    /// launches the ball, the ball hits the pirate, a score is reported and a damage label appears,
    /// rises and then hides.
    /// </summary>
    [Fact]
    public void TheShipsGraphFiresTheBallOnTheShotItFliesIntoAPirateAndTheDamageLabelRisesOverTheHit()
    {
        MainGui("");
        TaggedCamera("GUI_Camera", new Vector3(0, 0, -10), true);
        TaggedCamera("GUI_CameraAround", Vector3.zero, false);
        var labels = new GameObject("GUI");
        labels.SetActive(false);
        labels.AddComponent<AudioSource>();
        var drawer = labels.AddComponent<DrawDamageLabel>();
        drawer.labelPrefab = Player.Prefab("DamageLabel");
        var text = new GameObject("Text");
        text.transform.parent = drawer.labelPrefab.transform;
        text.AddComponent<AccessTextScript>();
        drawer.soundToDestroyPrefab = Player.Prefab("ScoreSound");
        drawer.soundToDestroyPrefab.AddComponent<AudioSource>().clip = new AudioClip();
        labels.SetActive(true);
        DeathObject pirate = Pirate(new Vector3(0, 0.5f, 20), 50);

        GameObject ball = Player.Prefab("Ball");
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<CannonBall>();
        var ship = new GameObject("Ship");
        ship.SetActive(false);
        VizioComponent graph = ship.AddComponent<VizioComponent>();
        graph.graph = "<graph>"
            + B("shot", "Obvobex.Vizio.Runtime.Blocks.UIIMessageOnShipSightShootCall", "Received>copy.In")
            + B("copy", "ObjectInstantiateDo", "originalIn@0", "positionIn=0,0.5,0", "rotationIn=0,0,0,1", "Exit>body.In")
            + B("body", "GameObjectAddComponentDo1", "GameObjectIn<copy.result", "componentTypeIn=UnityEngine.Rigidbody", "Exit>aim.In")
            + B("aim", "Vector3op_SubtractionDo", "aIn<shot.point", "bIn=0,0.5,0", "Exit>speed.In")
            + B("speed", "Vector3op_MultiplyDo", "aIn<aim.result", "dIn=3", "Exit>push.In")
            + B("push", "RigidbodyAddForceDo", "RigidbodyIn<body.result", "forceIn<speed.result", "modeIn=VelocityChange")
            + "</graph>";
        // The "originalIn@0" reference in the copy block means entry 0 of this array, so the graph
        // clones the ball prefab.
        graph.references = new Object[] { ball };
        ship.SetActive(true);
        // Two frames let the graph start before the shot is sent.
        Player.Step(2);
        var scores = new List<int>();
        UIMessages.GUI.DrawGameScoreLabelRegister(this, (Vector3 at, int score, int type) => scores.Add(score));

        UIMessages.Sight.SightShootCall(0, new Vector3(0, 1f, 20), false);
        // Unity names an Instantiate copy "<name>(Clone)", so this finds the ball the graph made.
        GameObject fired = GameObject.Find("Ball(Clone)");
        Assert.NotNull(fired);
        Player.Step(1);
        Assert.Equal(60f, fired.rigidbody.velocity.z, 1);
        // At 60 units per second, 0.18 s carries the ball about 10.8 units, short of the pirate's
        // box starting at z 19. The next 0.3 s takes it past that point.
        Run(0.18f);
        Assert.InRange(fired.transform.position.z, 10, 15);
        Run(0.3f);

        // Unity's == reports a destroyed object as null, so this checks that the pirate was
        // removed.
        Assert.True(pirate == null);
        Assert.Single(scores);
        Run(0.3f); // the label waits a quarter second
        GameObject label = GameObject.Find("dmg(" + scores[0] + ")");
        Assert.NotNull(label);
        Assert.True(label.activeSelf);
        Assert.Equal(scores[0].ToString(), label.GetComponentInChildren<AccessTextScript>().text);
        Vector3 first = label.transform.position;
        Run(0.2f);
        // The label's height is compared 0.2 s after it appears. After 1.2 s more it is expected
        // to be inactive.
        Assert.True(label.transform.position.y > first.y, scores[0] + " " + first + " " + label.transform.position);
        Run(1.2f);
        Assert.False(label.activeSelf);
    }

    /// <summary>
    /// SetFrameRate is expected to cap the frame rate at 40, and ShowFrameRate to show that value
    /// once the Settings click message arrives. Then a MainGUI with a version other than the stored
    /// one wipes the prefs and stores the new version, while the same version a second time leaves
    /// them alone.
    /// </summary>
    [Fact]
    public void TheFrameRateIsCappedAndShownOnSettingsAndANewVersionWipesThePrefsOnce()
    {
        new GameObject("FrameRate").AddComponent<SetFrameRate>();
        GameObject gui = GuiRoot("Settings");
        var shown = new GameObject("FrameRateLabel");
        shown.transform.parent = gui.transform;
        shown.AddComponent<AccessTextScript>().material = new Material(Shader.Find("GUI"));
        shown.AddComponent<ShowFrameRate>();
        gui.SetActive(true);
        Manager.MessageCall(this, Name.Click_Settings.ConvertToString());
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Equal("40", shown.GetComponent<AccessTextScript>().text);

        PlayerPrefs.SetInt("CoinsCount", 25);
        MainGui("1.1");
        // Two frames let SceneResourse compare versions. CoinsCount disappearing shows the prefs
        // were wiped, and "versoin" then holds "1.1".
        Player.Step(2);
        Assert.False(PlayerPrefs.HasKey("CoinsCount"));
        Assert.Equal("1.1", PlayerPrefs.GetString("versoin"));
        PlayerPrefs.SetInt("CoinsCount", 25);
        // Unity's Destroy takes effect at the end of the frame, so a step follows before the
        // second MainGUI with the same version. That MainGUI must leave CoinsCount at 25.
        Object.Destroy(GameObject.Find("MainGUI"));
        Player.Step(1);
        MainGui("1.1");
        Player.Step(2);
        Assert.Equal(25, PlayerPrefs.GetInt("CoinsCount"));
    }

    /// <summary>
    /// Returns whether the named direct child's renderer is enabled. The part must exist, as
    /// FindChild finds only children.
    /// </summary>
    static bool Shown(GameObject button, string part) { return button.transform.FindChild(part).renderer.enabled; }

    /// <summary>
    /// In this fact a locked place shows its buy button and lock, is greyed by _desaturate 0.85 and
    /// has its collider off. A click then sends BuyUnlock with the campaign. After OpenGeolocation
    /// the visibility of these parts flips, _desaturate drops to 0 and a click sends both of its
    /// names in order.
    /// </summary>
    [Fact]
    public void AGeoLocationButtonShowsLockedAndAsksToBuyThenOnceOpenedShowsOpenAndSendsItsClick()
    {
        var prefab = Player.Prefab("Achievement");
        prefab.AddComponent<AchievementManager>();
        prefab.AddComponent<GeolocationAchievement>();
        Player.RegisterResource("Achievement", prefab);
        MainGui("");
        var button = new GameObject("Coliseum");
        button.AddComponent<MeshRenderer>().material = new Material(Shader.Find("GUI"));
        button.AddComponent<BoxCollider>();
        foreach (string part in new[] { "Button_Buy", "Lock", "X_Red_Small", "TextScore_1", "TextScore_2", "TextScore_3" })
        {
            var child = new GameObject(part);
            child.transform.parent = button.transform;
            child.AddComponent<MeshRenderer>();
            if (part.StartsWith("TextScore_")) child.AddComponent<AccessTextScript>();
        }
        SelectGeoLocation location = button.AddComponent<SelectGeoLocation>();
        Player.Step(2);
        // The place is set up as Coliseum after two frames, so the scene resources and the
        // achievement prefab are in place first.
        location.StartInit(TypeCampaign.Coliseum);
        Player.Step(1);
        Assert.True(Shown(button, "Button_Buy") && Shown(button, "Lock"));
        Assert.False(Shown(button, "X_Red_Small") || Shown(button, "TextScore_1") || button.collider.enabled);
        Assert.Equal(0.85f, button.renderer.material.GetFloat("_desaturate"));
        TypeCampaign bought = TypeCampaign.none;
        Manager.MessageRegister<TypeCampaign>(this, ShopCommand.BuyUnlock.ToString(), t => bought = t);
        // While locked, a click is expected to ask the shop to unlock the campaign rather than
        // send either click name.
        location.OnClickLocationHandler(Name.Click_GEO_Other, Name.Click_Campaign_1);
        Assert.Equal(TypeCampaign.Coliseum, bought);

        Manager.MessageCall(this, ShopCommand.OpenGeolocation.ToString(), TypeCampaign.Coliseum);
        Player.Step(1);
        Assert.True(Shown(button, "X_Red_Small") && Shown(button, "TextScore_1") && Shown(button, "TextScore_3") && button.collider.enabled);
        Assert.False(Shown(button, "Button_Buy") || Shown(button, "Lock"));
        Assert.Equal(0f, button.renderer.material.GetFloat("_desaturate"));
        var clicks = new List<Name>();
        foreach (Name n in new[] { Name.Click_GEO_Other, Name.Click_Campaign_1 })
        {
            // Each lambda captures its own copy of the name, so each logs its own message.
            Name name = n;
            Manager.MessageRegister(this, name.ConvertToString(), () => clicks.Add(name));
        }
        location.OnClickLocationHandler(Name.Click_GEO_Other, Name.Click_Campaign_1);
        Assert.Equal(new[] { Name.Click_GEO_Other, Name.Click_Campaign_1 }, clicks);
    }

    /// <summary>
    /// Reads Shader's static "globals" dictionary through reflection. It returns null for a name
    /// that no code has set.
    /// </summary>
    static object ShaderGlobal(string name)
    {
        var globals = (IDictionary<string, object>)typeof(Shader).GetField("globals", Any).GetValue(null);
        return globals.TryGetValue(name, out object value) ? value : null;
    }

    /// <summary>
    /// In this fact the water simulation camera starts only after several frames, the water object
    /// follows the ship and one step fills the simulation material. The fact also checks the LOD
    /// component's maximum LOD per shader and the accelerometer script's smoothed reading published
    /// as the shader global _InputAccel.
    /// </summary>
    [Fact]
    public void TheWaterFollowsTheShipStampsRainAndStepsItsBuffersWhileShaderLodAndAccelerationReachTheShaders()
    {
        Camera view = TaggedCamera("GUI_CameraAround", new Vector3(0, 10, -10), false);
        var ship = new GameObject("Ship") { tag = "Player" };
        var water = new GameObject("Water");
        water.AddComponent<BoxCollider>().size = new Vector3(100, 0.1f, 100);
        var sim = new GameObject("WaterSimulation");
        // The object stays inactive until the camera, water, material and splash texture are
        // assigned, so the simulation starts with them.
        sim.SetActive(false);
        Camera simCamera = sim.AddComponent<Camera>();
        WaterSimulation simulation = sim.AddComponent<WaterSimulation>();
        simulation.thisCamera = simCamera;
        simulation.waterObject = water;
        simulation.waterSimulationMaterial = new Material(Shader.Find("WaterSimulation"));
        simulation.splashTexture = new Texture2D(32, 32);
        simulation.rain = true;
        simulation.rainDensity = 1;
        sim.SetActive(true);

        Player.Step(5);
        // The camera must still be off after 5 frames and on after 13.
        Assert.False(simCamera.enabled);
        Player.Step(8);
        Assert.True(simCamera.enabled);
        // The values asserted below are those one step sets with the ship at (0.1, 0, 3) and the
        // view camera at (0, 10, −10). The water object takes the ship's position exactly.
        ship.transform.position = new Vector3(0.1f, 0, 3);
        Player.Step(1);
        Material material = simulation.waterSimulationMaterial;
        Assert.NotNull(material.GetTexture("_waterSimulationTexture")); // the step reads one buffer, writes the other
        Assert.NotSame(simCamera.targetTexture, material.GetTexture("_waterSimulationTexture"));
        Color gmc = material.GetColor("_gmc");
        Assert.Equal(-0.24f, gmc.r, 3);
        Assert.Equal(new Vector3(0.1f, 0, 3), water.transform.position);
        Assert.NotNull(material.GetTexture("_Splash"));
        Assert.Equal(4f, material.GetTextureScale("_Splash").x, 3);
        Assert.Equal(0.2f, material.GetFloat("_pull"));
        Assert.True(material.GetColor("_view").b == 0.5f && material.GetColor("_view").g < 0);

        var lod = new GameObject("Lod");
        lod.SetActive(false);
        SetLODToShader setLod = lod.AddComponent<SetLODToShader>();
        setLod.shader1 = Shader.Find("Water");
        setLod.shader2 = Shader.Find("Ship");
        setLod.shaderLodLevel = SetLODToShader.ShaderLod.Good;
        lod.SetActive(true);
        Player.Step(1);
        Assert.Equal(300, Shader.Find("Water").maximumLOD);
        setLod.SetLodLevel(SetLODToShader.ShaderLod.Fastest);
        Assert.Equal(100, Shader.Find("Ship").maximumLOD);

        new GameObject("Accelerometer").AddComponent<gui_acselerometr_script>();
        // The script smooths each reading as value + 0.1 × (reading − value). With y at −1 over
        // two frames: 0 + 0.1 × (−1) = −0.1, then −0.1 + 0.1 × (−1 + 0.1) = −0.19. The x component
        // is expected at 0.19 − 0.5 = −0.31.
        Player.SetAcceleration(new Vector3(0, -1, -1));
        Player.Step(1);
        Player.Step(1);
        Vector4 accel = (Vector4)ShaderGlobal("_InputAccel");
        Assert.Equal(-0.19f, accel.y, 3); // 10 % of each reading: 0.1, then 0.19
        Assert.Equal(0.19f - 0.5f, accel.x, 3);
    }

    /// <summary>
    /// In this fact the whirlpool sinks the ship and draws it inward on x without moving y.
    /// SceneDynamics puts rigidbodies to sleep on activation. The gun pivots pick the set nearest
    /// the around-camera. A building is destroyed, with one crash sound, once its watched blocks
    /// have dropped.
    /// </summary>
    [Fact]
    public void TheWhirlpoolDrawsTheShipInWhileDynamicsSleepAndGunPivotsAndDestroySoundsFollowTheScene()
    {
        var ship = new GameObject("Ship") { tag = "Player _ship" };
        ship.transform.position = new Vector3(4, 1, 0);
        new GameObject("Whirlpool").AddComponent<WhirlPool>();
        bool sunk = false;
        Manager.MessageRegister(this, Name.Ship_IsDeath.ConvertToString(), () => sunk = true);
        Player.Step(1);
        // Ship_IsDeath is expected within the whirlpool's first frame. One second later x must lie
        // strictly between the start and the centre while y stays 1.
        Assert.True(sunk);
        Run(1);
        Assert.InRange(ship.transform.position.x, 0.1f, 3.9f);
        Assert.Equal(1f, ship.transform.position.y);

        var dynamics = new GameObject("Dynamics");
        dynamics.SetActive(false);
        Rigidbody plank = dynamics.AddComponent<Rigidbody>();
        dynamics.AddComponent<SceneDynamics>().sleepVelocity = 0.5f;
        dynamics.SetActive(true);
        // Both checks come without a step, so SceneDynamics applies them as soon as its object
        // becomes active.
        Assert.True(plank.IsSleeping());
        Assert.Equal(0.5f, plank.sleepVelocity);

        TaggedCamera("GUI_CameraAround", new Vector3(10, 0, 0), false);
        var pivots = new GameObject("Pivots");
        pivots.SetActive(false);
        foreach (float x in new[] { -5f, 8f })
        {
            var set = new GameObject("Gun" + x);
            set.transform.parent = pivots.transform;
            set.transform.position = new Vector3(x, 0, 0);
            set.AddComponent<ShipGunPivotSet>();
        }
        pivots.AddComponent<ShipGunPivots>();
        pivots.SetActive(true);
        // With the camera at x 10, Gun8 is 2 away and Gun-5 is 15 away, so Gun8 is the nearest.
        Assert.Equal("Gun8", ShipGunPivots.Instance.GetNearestGunSet.name);

        var sound = Player.Prefab("Crash");
        sound.AddComponent<AudioSource>().clip = new AudioClip();
        sound.AddComponent<Heard>();
        // count is static and outlives each fact's instance, so it is reset before this fact
        // counts.
        Heard.count = 0;
        var blocks = new List<Rigidbody>();
        foreach (float y in new[] { 1f, 2f })
        {
            var block = new GameObject("Block" + y);
            block.transform.position = new Vector3(0, y, 20);
            blocks.Add(block.AddComponent<Rigidbody>());
            block.GetComponent<Rigidbody>().useGravity = false;
        }
        var building = new GameObject("Building");
        building.SetActive(false);
        building.transform.position = new Vector3(0, 0, 20);
        SoundOfDestroyBuilding watcher = building.AddComponent<SoundOfDestroyBuilding>();
        watcher.destroyedObjects = new List<Rigidbody>(blocks);
        watcher.soundsPrefabs = new[] { sound };
        building.SetActive(true);
        FSMCore.SetStateOn(FSM2VisualStudio.LOADING.OnSceneWasLoaded, this);
        // Two frames with the blocks in place must leave the building standing.
        Player.Step(2);
        Assert.True(building != null);
        // Moving each block down 1.5 puts them at y −0.5 and 0.5. Two frames later the building
        // must be gone and the crash prefab instantiated exactly once.
        foreach (Rigidbody block in blocks) block.transform.position -= new Vector3(0, 1.5f, 0);
        Player.Step(2);
        Assert.True(building == null);
        Assert.Equal(1, Heard.count); // the crash sound was made (and, its clip empty, removed at once)
    }

    /// Counts the crash sounds made from the prefab.
    class Heard : MonoBehaviour
    {
        public static int count;
        /// <summary>
        /// Awake runs once for each instance, so every copy of the prefab counts exactly once.
        /// </summary>
        void Awake() { count++; }
    }
}
