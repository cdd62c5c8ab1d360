// Issue 9: the shot through a Vizio graph to a hit and its damage label, the settings scripts, the
// scene effects and the geo location button, driven as their scenes hold them.
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using UnityEngine;
using Xunit;

public class GameEffectsTests : PlayerTest
{
    static readonly BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public GameEffectsTests()
    {
        Manager.ClearListeners();
        var catalogue = ScriptableObject.CreateInstance<CannonBallsSceneController>();
        catalogue.Compaigns = new List<Compaign>();
        typeof(CannonBallsSceneController).GetField("Scenes", Any).SetValue(catalogue, new CannonBallsSceneController.Scene[0]);
        catalogue.soundsByType = new CannonBallsSceneController.SoundsByType[0];
        catalogue.extraSounds = new List<GameObject>();
        catalogue.OnTargetSounds = new List<GameObject>();
        catalogue.OnTargetLaughSounds = new List<GameObject>();
        catalogue.maxActiveScore = 5;
        Player.RegisterResource("CannonBallsSceneController", catalogue);
        var achievement = Player.Prefab("Achievement");
        achievement.AddComponent<AchievementManager>();
        Player.RegisterResource("Achievement", achievement);
    }

    /// A block of the graph, as VizioTests writes it: "pin=constant", "pin@reference", "pin<block.pin", "Trigger>block.Entry".
    static string B(string id, string type, params string[] items)
    {
        var xml = new StringBuilder($"<block id='{id}' type='{(type.Contains('.') ? type : "Obvobex.Vizio.UnityEngineBlocks." + type)}'>");
        foreach (string item in items)
        {
            int i;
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
        var gui = new GameObject("MainGUI");
        gui.SetActive(false);
        gui.tag = "MainGUI";
        gui.AddComponent<AudioSource>().clip = new AudioClip();
        SceneResourse resources = gui.AddComponent<SceneResourse>();
        resources.version = version;
        gui.SetActive(true);
        return resources;
    }

    static Camera TaggedCamera(string tag, Vector3 position, bool orthographic)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = position;
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = orthographic;
        return cam;
    }

    /// A pirate as the inspector sets one up, standing still on its spot.
    static DeathObject Pirate(Vector3 position, float life)
    {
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
        death.onDeath = new DeathObject.DeathFx { onReceiveDamageSounds = new List<GameObject>(), variableDeathSounds = new List<GameObject>(), onDeathSoulSounds = new List<GameObject>() };
        death.onHit = new DeathObject.HitFx { activateToo = new Rigidbody[0] };
        death.distructionFx = new DeathObject.DistructionFx();
        go.SetActive(true);
        return death;
    }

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
        graph.references = new Object[] { ball };
        ship.SetActive(true);
        Player.Step(2);
        var scores = new List<int>();
        UIMessages.GUI.DrawGameScoreLabelRegister(this, (Vector3 at, int score, int type) => scores.Add(score));

        UIMessages.Sight.SightShootCall(0, new Vector3(0, 1f, 20), false);
        GameObject fired = GameObject.Find("Ball(Clone)");
        Assert.NotNull(fired);
        Player.Step(1);
        Assert.Equal(60f, fired.rigidbody.velocity.z, 1);
        Run(0.18f);
        Assert.InRange(fired.transform.position.z, 10, 15);
        Run(0.3f);

        Assert.True(pirate == null);
        Assert.Single(scores);
        Run(0.3f); // the label waits a quarter second
        GameObject label = GameObject.Find("dmg(" + scores[0] + ")");
        Assert.NotNull(label);
        Assert.True(label.activeSelf);
        Assert.Equal(scores[0].ToString(), label.GetComponentInChildren<AccessTextScript>().text);
        Vector3 first = label.transform.position;
        Run(0.2f);
        Assert.True(label.transform.position.y > first.y, scores[0] + " " + first + " " + label.transform.position);
        Run(1.2f);
        Assert.False(label.activeSelf);
    }
}
