// Vizio graphs: XML read by a real VizioComponent on a GameObject, run by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Obvobex.Vizio.Runtime;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test builds a graph from XML on a live GameObject, drives it with the Player loop or with
/// messages, and then checks three things: the Debug.Log text in log, the values the graph's pins
/// hold, and the failures recorded in BrokenBlocks.
/// </summary>
public class VizioTests : PlayerTest
{
    /// <summary>
    /// Holds the text of each message logged at LogType.Log, in the order it was logged. The
    /// DebugLogDo blocks write here, so the order of the entries shows the order in which the
    /// blocks ran. Warnings and errors are not kept.
    /// </summary>
    readonly List<string> log = new List<string>();

    /// <summary>
    /// xUnit makes a new instance for every test, so this setup runs again before each test and log
    /// starts empty.
    /// </summary>
    public VizioTests()
    {
        // Constants such as "0.25" are parsed, and vectors are printed as "(100.0, 50.0, 0.0)", in
        // the invariant culture. The pin values and expected log lines therefore do not depend on
        // the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // BrokenBlocks is static and outlives a test. It is cleared here so that each Assert.Empty
        // and Broken call sees only the failures of the current test.
        BrokenBlocks.Blocks.Clear();
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Log) log.Add(text); });
    }

    // The graph host as a scene holds it: created inactive, fields set, then woken.
    static VizioComponent Graph(GameObject go, string xml, params Object[] references)
    {
        // The object is made inactive first, so that Unity does not wake the new component until
        // graph and references are set. SetActive(true) then wakes it with both fields in place.
        go.SetActive(false);
        VizioComponent graph = go.AddComponent<VizioComponent>();
        // The caller passes only the inner block and on elements; one graph root is wrapped around
        // them here.
        graph.graph = "<graph>" + xml + "</graph>";
        // A pin written as "name@i" takes references[i]. For example, "TransformIn@0" is the first
        // object passed to Graph.
        graph.references = references;
        go.SetActive(true);
        return graph;
    }

    /// <summary>
    /// Hosts the graph on a new GameObject named "graph", for tests that do not need a particular
    /// host.
    /// </summary>
    static VizioComponent Graph(string xml, params Object[] references) { return Graph(new GameObject("graph"), xml, references); }

    // A block of UnityEngineBlocks (or of a full type name) with its pins and trigger links, written
    // short: "pin=constant", "pin:Type=constant", "pin@reference", "pin<block.pin", "Trigger>block.Entry".
    static string B(string id, string type, params string[] items)
    {
        // A type name that resolves in the VizioComponent assembly is kept as it is. Any other
        // name gets the UnityEngineBlocks namespace in front, so "DebugLogDo" becomes
        // "Obvobex.Vizio.UnityEngineBlocks.DebugLogDo". The id and type are inserted without XML
        // escaping.
        var xml = new StringBuilder($"<block id='{id}' type='{(typeof(VizioComponent).Assembly.GetType(type) != null ? type : "Obvobex.Vizio.UnityEngineBlocks." + type)}'>");
        foreach (string item in items)
        {
            int i;
            // The signs are checked in a fixed order: '>', then '<', then '@', then '='. A
            // position greater than 0 means the name before the sign is not empty. Because of this
            // order, "4/3>a.In" is a trigger named "4/3", and a constant that contains '>', '<' or
            // '@' is read as a link, not as a constant.
            if ((i = item.IndexOf('>')) > 0) xml.Append($"<trigger name='{item[..i]}' to='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('<')) > 0) xml.Append($"<pin name='{item[..i]}' from='{item[(i + 1)..]}'/>");
            else if ((i = item.IndexOf('@')) > 0) xml.Append($"<pin name='{item[..i]}' ref='{item[(i + 1)..]}'/>");
            else
            {
                // This branch handles constants. Every item must hold one of the four signs, or i
                // stays -1 and the range below throws.
                i = item.IndexOf('=');
                // Only the part before '=' is split on ':'. For "dIn:System.String=2" this gives
                // name dIn, type System.String and text "2". For "tIn=0.25" no type attribute is
                // written.
                string[] pin = item[..i].Split(':');
                // The constant text becomes the body of the pin element exactly as written.
                xml.Append($"<pin name='{pin[0]}'{(pin.Length > 1 ? $" type='{pin[1]}'" : "")}>{item[(i + 1)..]}</pin>");
            }
        }
        return xml.Append("</block>").ToString();
    }

    /// <summary>
    /// Writes one on element per entry, all for the same event, in the order given. For example,
    /// On("Start", "a.In", "b.In") links Start to a.In and then to b.In.
    /// </summary>
    static string On(string unityEvent, params string[] entries) { return string.Concat(entries.Select(e => $"<on event='{unityEvent}' to='{e}'/>")); }

    // What a pin of the running graph holds now (read as a linked pin would read it).
    static object Pin(VizioComponent graph, string path)
    {
        // The path "id.field" is split on '.'. The first part picks the block by id and the second
        // names a public field of that block; any further parts are ignored.
        string[] p = path.Split('.');
        // Reads the component's private blocks dictionary by reflection and looks up the block by
        // its id.
        object block = ((IDictionary)typeof(VizioComponent).GetField("blocks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph))[p[0]];
        // The field holds a Variable, and its Value comes back boxed. Assert.Equal therefore
        // compares runtime types as well as values: a boxed 3 (int) is not equal to 3f.
        return ((Variable)block.GetType().GetField(p[1]).GetValue(block)).Value;
    }

    /// <summary>
    /// Allows a distance of less than 1e-3, so float rounding in rotations and physics still
    /// passes. The cast throws if the pin does not hold a Vector3.
    /// </summary>
    static void Near(Vector3 expected, object actual) { Assert.True(Vector3.Distance(expected, (Vector3)actual) < 1e-3f, expected + " != " + actual); }

    /// <summary>
    /// Matches BrokenBlocks entries by the short runtime type name of the key and joins their
    /// messages with '|'. An entry with a null key matches "", which is how the unknown block type
    /// is found.
    /// </summary>
    static string Broken(string blockType) { return string.Join("|", BrokenBlocks.Blocks.Where(b => (b.Key == null ? "" : b.Key.GetType().Name) == blockType).Select(b => b.Value)); }

    [Fact]
    public void AGraphRunsItsEntryPullsPinsAndRunsTheNextBlockBeforeReturning()
    {
        // Full type names are written out here instead of going through B, so the XML shows the
        // raw block, pin and trigger form.
        const string U = "Obvobex.Vizio.UnityEngineBlocks.";
        // Only add is an entry; it runs on Start. x is never triggered: its getter is pulled when
        // second reads x.xOut. add.result is therefore (4,2,3), and its x component, 4, is logged.
        Graph($@"
            <block id='add' type='{U}Vector3op_AdditionDo'>
              <pin name='aIn'>1,2,3</pin><pin name='bIn'>3,0,0</pin>
              <trigger name='Exit' to='dist.In'/>
            </block>
            <block id='dist' type='{U}Vector3DistanceDo'>
              <pin name='aIn' from='add.result'/><pin name='bIn'>4,2,0</pin>
              <trigger name='Exit' to='first.In'/>
            </block>
            <block id='x' type='{U}Vector3xGet'><pin name='Vector3In' from='add.result'/></block>
            <block id='first' type='{U}DebugLogDo'>
              <pin name='messageIn' from='dist.result'/>
              <trigger name='Exit' to='second.In'/><trigger name='custom0' to='third.In'/>
            </block>
            <block id='second' type='{U}DebugLogDo'>
              <pin name='messageIn' from='x.xOut'/><trigger name='Exit' to='deeper.In'/>
            </block>
            <block id='deeper' type='{U}DebugLogDo'><pin name='messageIn'>deeper</pin></block>
            <block id='third' type='{U}DebugLogDo'><pin name='messageIn'>after</pin></block>
            <on event='Start' to='add.In'/>");
        // Waking the graph runs no entry; the Start entries run only once the player loop steps.
        Assert.Empty(log);

        // A single step is enough for Start, and the whole chain runs within it.
        Player.Step();

        // (1,2,3)+(3,0,0) = (4,2,3), 3 from (4,2,0); x is pulled through the getter; the whole Exit
        // chain runs before the first log block goes on to its custom trigger.
        Assert.Equal(new[] { "3", "4", "deeper", "after" }, log);
        // Run-time reads, pulled getters and custom triggers together must leave no failed block
        // behind.
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void EmptyOrWrongTypedPinsAndLoopsEndTheirChainInBrokenBlocksAndTheGraphGoesOn()
    {
        // empty has no dIn and wrong feeds a string to dIn; both fail, and their Exit to never is
        // never taken. body has no Rigidbody, so its Error trigger runs error. loop triggers
        // itself. unreadable and gone fail when the graph is read, without being started. unlinked
        // names a trigger that the block type does not have.
        Graph(B("empty", "Vector3op_MultiplyDo", "aIn=1,1,1", "Exit>never.In")
            + B("wrong", "Vector3op_MultiplyDo", "aIn=1,1,1", "dIn:System.String=2", "Exit>never.In")
            + B("never", "DebugLogDo", "messageIn=never")
            + B("body", "RigidbodyAddForceDo", "Error>error.In")
            + B("error", "DebugLogDo", "messageIn<body.errorMessage")
            + B("loop", "DebugLogDo", "messageIn=loop", "Exit>loop.In")
            + B("ok", "DebugLogDo", "messageIn=ok")
            + B("unreadable", "MathfSignDo", "fIn=abc")
            + B("gone", "NoSuchBlock")
            + B("unlinked", "DebugLogDo", "Nowhere>ok.In")
            + On("Start", "empty.In", "wrong.In", "body.In", "loop.In", "ok.In"));
        // Start runs the five entries in order. A failure or the loop limit ends only its own
        // chain.
        Player.Step();

        Assert.DoesNotContain("never", log);
        // log[0] is body's error message, because empty and wrong log nothing and body comes
        // before loop in the Start list.
        Assert.Equal("Rigidbody Instance is NULL", log[0]);
        // The self-linked block logs exactly 200 times before the depth limit stops its chain, and
        // that limit is recorded as broken.
        Assert.Equal(200, log.Count(l => l == "loop"));
        // ok is the last Start entry. It still runs after the loop chain is cut off, so the graph
        // keeps going.
        Assert.Equal("ok", log.Last());
        string multiply = Broken("Vector3op_MultiplyDo");
        // Both Vector3op_MultiplyDo failures are recorded under the same type name, so one joined
        // string holds the exception from the missing pin and the exception from the wrong type.
        Assert.Contains("NullReferenceException", multiply);
        Assert.Contains("InvalidCastException", multiply);
        Assert.Contains("deeper than 200", Broken("DebugLogDo"));
        Assert.Contains("no trigger link Nowhere", Broken("DebugLogDo"));
        // "abc" cannot be read as the float that fIn expects. The failure names the pin.
        Assert.Contains("pin fIn", Broken("MathfSignDo"));
        // An unknown type has no block instance, so its failure is recorded with a null key.
        Assert.Contains("NoSuchBlock", Broken(""));
    }

    [Fact]
    public void MathBlocksComputeVectorsQuaternionsRandomRectsAndMathf()
    {
        // Most blocks are entries on Start, but setx, y and euler depend on other blocks. setx and
        // y pull the results of mul and sub through links. euler and slerp run from look's Exit,
        // so look.result already holds the rotation when they read it.
        VizioComponent g = Graph(
              B("lerp", "Vector3LerpDo", "fromIn=0,0,0", "toIn=10,0,0", "tIn=0.25")
            + B("sub", "Vector3op_SubtractionDo", "aIn=5,5,5", "bIn=1,2,3")
            + B("mul", "Vector3op_MultiplyDo", "aIn=1,-2,3", "dIn=2")
            + B("setx", "Vector3xSet", "Vector3In<mul.result", "xIn=9")
            + B("y", "Vector3yGet", "Vector3In<sub.result")
            + B("v2x", "Vector2xGet", "Vector2In=7,8")
            + B("look", "QuaternionLookRotationDo", "forwardIn=1,0,0", "upwardsIn=0,1,0", "Exit>euler.In")
            + B("euler", "QuaternioneulerAnglesGet", "QuaternionIn<look.result", "Exit>slerp.In")
            + B("slerp", "QuaternionSlerpDo", "fromIn=0,0,0,1", "toIn<look.result", "tIn=0.5")
            + B("rnd", "RandomRangeDo", "minIn=1", "maxIn=2")
            + B("sphere", "RandomonUnitSphereGet")
            + B("rect", "RectConstructor", "leftIn=10", "topIn=20", "widthIn=30", "heightIn=40", "Exit>w.In")
            + B("w", "RectwidthGet", "RectIn<rect.result", "Exit>h.In")
            + B("h", "RectheightGet", "RectIn<rect.result")
            + B("clamp", "MathfClampDo", "valueIn=5", "minIn=0", "maxIn=3")
            + B("mlerp", "MathfLerpDo", "fromIn=0", "toIn=10", "tIn=0.3")
            + B("round", "MathfRoundToIntDo", "fIn=2.6")
            + B("sign", "MathfSignDo", "fIn=-4")
            + On("Start", "lerp.In", "sub.In", "mul.In", "setx.In", "look.In", "rnd.In", "rect.In", "clamp.In", "mlerp.In", "round.In", "sign.In"));
        Player.Step();

        // Lerp from 0 to 10 at t = 0.25 gives an x of 2.5.
        Near(new Vector3(2.5f, 0, 0), Pin(g, "lerp.result"));
        // (5,5,5) - (1,2,3) = (4,3,2).
        Near(new Vector3(4, 3, 2), Pin(g, "sub.result"));
        Near(new Vector3(2, -4, 6), Pin(g, "mul.result"));
        // setx reads mul.result (2,-4,6) and replaces x with 9.
        Near(new Vector3(9, -4, 6), Pin(g, "setx.Vector3Out"));
        // y reads the y component of sub.result (4,3,2), which is 3.
        Assert.Equal(3f, Pin(g, "y.yOut"));
        Assert.Equal(7f, Pin(g, "v2x.xOut"));
        // Looking along +x with +y as up is a yaw of 90 degrees.
        Near(new Vector3(0, 90, 0), Pin(g, "euler.euleranglesOut"));
        // Slerp halfway between the identity (0,0,0,1) and a 90 degree yaw gives a 45 degree yaw.
        Near(new Vector3(0, 45, 0), ((Quaternion)Pin(g, "slerp.result")).eulerAngles);
        float r = (float)Pin(g, "rnd.result");
        // Random.Range for floats may return either bound, and Assert.InRange includes both.
        Assert.InRange(r, 1f, 2f);
        // A point on the unit sphere has length 1, checked to three decimal places.
        Assert.Equal(1f, ((Vector3)Pin(g, "sphere.onUnitSphere")).magnitude, 3);
        Assert.Equal(new Rect(10, 20, 30, 40), Pin(g, "rect.result"));
        Assert.Equal(new object[] { 30f, 40f }, new[] { Pin(g, "w.widthOut"), Pin(g, "h.heightOut") });
        // Clamp(5, 0, 3) = 3, Lerp(0, 10, 0.3) = 3, RoundToInt(2.6) = 3 and Sign(-4) = -1.
        // RoundToInt returns an int, so its expected value is 3 and not 3f.
        Assert.Equal(new object[] { 3f, 3f, 3, -1f }, new[] { Pin(g, "clamp.result"), Pin(g, "mlerp.result"), Pin(g, "round.result"), Pin(g, "sign.result") });
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void TransformBlocksMoveRotateLookAndReparentRealTransforms()
    {
        Transform a = new GameObject("a").transform, b = new GameObject("b").transform, c = new GameObject("c").transform;
        Transform d = new GameObject("d").transform, target = new GameObject("target").transform, p = new GameObject("p").transform;
        target.position = new Vector3(10, 0, 0);
        d.position = new Vector3(1, 0, 0);
        // The references a, b, c, d, target and p are indexes 0 to 5. a is set to (1,2,3) and then
        // moved 1 along x, giving (2,2,3). b turns 90 degrees about world y. c looks at target. d
        // orbits the origin. p adopts d and is then scaled.
        VizioComponent g = Graph(
              B("set", "TransformpositionSet", "TransformIn@0", "positionIn=1,2,3", "Exit>move.In")
            + B("move", "TransformTranslateDo5", "TransformIn@0", "xIn=1", "yIn=0", "zIn=0", "Exit>pos.In")
            + B("pos", "TransformpositionGet", "TransformIn@0")
            + B("turn", "TransformRotateDo3", "TransformIn@1", "xAngleIn=0", "yAngleIn=90", "zAngleIn=0", "relativeToIn=World", "Exit>fwd.In")
            + B("fwd", "TransformforwardGet", "TransformIn@1")
            + B("look", "TransformLookAtDo1", "TransformIn@2", "targetIn@4", "worldUpIn=0,1,0")
            + B("around", "TransformRotateAroundDo", "TransformIn@3", "pointIn=0,0,0", "axisIn=0,1,0", "angleIn=90")
            + B("adopt", "TransformparentSet", "TransformIn@3", "parentIn@5", "Exit>find.In")
            + B("find", "TransformFindChildDo", "TransformIn@5", "nameIn=d", "Exit>root.In")
            + B("root", "TransformrootGet", "TransformIn<find.result")
            + B("scale", "TransformlocalScaleSet", "TransformIn@5", "localScaleIn=2,2,2")
            + On("Start", "set.In", "turn.In", "look.In", "around.In", "adopt.In", "scale.In"),
            a, b, c, d, target, p);
        Player.Step();

        // (1,2,3) + (1,0,0) = (2,2,3). pos reads it after the move, through the Exit chain.
        Near(new Vector3(2, 2, 3), a.position);
        Near(new Vector3(2, 2, 3), Pin(g, "pos.positionOut"));
        Near(new Vector3(1, 0, 0), Pin(g, "fwd.forwardOut"));
        // c sits at the origin and target at (10,0,0), so c ends up facing +x.
        Near(new Vector3(1, 0, 0), c.forward);
        Near(new Vector3(0, 0, -2), d.position); // turned to (0,0,-1), then its new parent scaled by 2
        // Setting Transform.parent keeps the world position. Scaling p afterwards is what doubles
        // d's offset to (0,0,-2).
        Assert.Same(p, d.parent);
        // find returns the child named d under p. Since p has no parent, root is p itself.
        Assert.Same(p, Pin(g, "root.rootOut"));
        Near(new Vector3(2, 2, 2), p.localScale);
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void GameObjectBlocksFindAddActivateInstantiateRenameAndDestroy()
    {
        GameObject e1 = new GameObject("e1") { tag = "Enemy" }, e2 = new GameObject("e2") { tag = "Enemy" };
        GameObject host = new GameObject("host"), shown = new GameObject("shown"), original = new GameObject("original");
        GameObject doomed = new GameObject("doomed"), named = new GameObject("named");
        // References host, shown, original, doomed and named are indexes 0 to 4. Only e1 and e2
        // carry the Enemy tag. one finds one of them, and the CompareTag check takes its TRUE
        // trigger.
        VizioComponent g = Graph(
              B("one", "GameObjectFindGameObjectWithTagDo", "tagIn=Enemy", "Exit>tagged.In")
            + B("tagged", "GameObjectCompareTagDo", "GameObjectIn<one.result", "tagIn=Enemy", "TRUE>yes.In")
            + B("yes", "DebugLogDo", "messageIn=tagged")
            + B("all", "GameObjectFindGameObjectsWithTagDo", "tagIn=Enemy")
            + B("add", "GameObjectAddComponentDo1", "GameObjectIn@0", "componentTypeIn=UnityEngine.Rigidbody")
            + B("hide", "GameObjectSetActiveDo", "GameObjectIn@1", "valueIn=false")
            + B("copy", "ObjectInstantiateDo", "originalIn@2", "positionIn=5,0,0", "rotationIn=0,0,0,1")
            + B("kill", "ObjectDestroyDo1", "objIn@3")
            + B("name", "ObjectnameSet", "ObjectIn@4", "nameIn=renamed")
            + B("make", "GameObjectConstructor", "nameIn=made")
            + On("Start", "one.In", "all.In", "add.In", "hide.In", "copy.In", "kill.In", "name.In", "make.In"),
            host, shown, original, doomed, named);
        Player.Step();

        Assert.Equal(new[] { "tagged" }, log);
        // FindGameObjectsWithTag returns both tagged objects and none of the untagged ones.
        Assert.Equal(2, ((GameObject[])Pin(g, "all.result")).Length);
        Assert.NotNull(host.GetComponent<Rigidbody>());
        // The component that AddComponentDo1 returns is the same one now found on host.
        Assert.Same(host.GetComponent<Rigidbody>(), Pin(g, "add.result"));
        Assert.False(shown.activeSelf);
        GameObject clone = (GameObject)Pin(g, "copy.result");
        // Unity names an instantiated copy by adding "(Clone)" to the original's name.
        Assert.Equal("original(Clone)", clone.name);
        Near(new Vector3(5, 0, 0), clone.transform.position);
        // Unity's overloaded == reports a destroyed object as equal to null, even while the C#
        // reference still exists.
        Assert.True(doomed == null);
        Assert.Equal("renamed", named.name);
        // The constructor block creates a scene object, and Find can reach it by name.
        Assert.NotNull(GameObject.Find("made"));
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void RigidbodyBlocksPushSetAndSweepBodiesAndCollisionsReachTheGraph()
    {
        GameObject mover = new GameObject("mover"), still = new GameObject("still"), wall = new GameObject("wall");
        mover.AddComponent<BoxCollider>();
        Rigidbody body = mover.AddComponent<Rigidbody>(), other = still.AddComponent<Rigidbody>();
        // With gravity off, the velocity set by push stays exactly (0,0,10) for the check below.
        body.useGravity = false;
        still.transform.position = new Vector3(0, 10, 0);
        wall.transform.position = new Vector3(0, 0, 3);
        wall.AddComponent<BoxCollider>();
        // The graph sits on mover, so OnCollisionEnter for mover reaches the graph. References:
        // body is index 0 and other is index 1.
        VizioComponent g = Graph(mover,
              B("push", "RigidbodyAddForceDo", "RigidbodyIn@0", "forceIn=0,0,10", "modeIn=VelocityChange", "Exit>sweep.In")
            + B("sweep", "RigidbodySweepTestDo", "RigidbodyIn@0", "directionIn=0,0,1", "distanceIn=10", "TRUE>swept.In")
            + B("swept", "RaycastHittransformGet", "RaycastHitIn<sweep.hitInfoOut")
            + B("kin", "RigidbodyisKinematicSet", "RigidbodyIn@1", "isKinematicIn=true", "Exit>grav.In")
            + B("grav", "RigidbodyuseGravitySet", "RigidbodyIn@1", "useGravityIn=false", "Exit>mass.In")
            + B("mass", "RigidbodymassGet", "RigidbodyIn@1")
            + B("freeze", "SetRigidbodyConstraintsBlock", "target@1", "c0=FreezePositionX", "c1=FreezeRotationY",
                "c2=None", "c3=FreezePositionX", "c4=None", "c5=None")
            + B("hit", "CollisiongameObjectGet", "Exit>hitlog.In")
            + B("hitlog", "DebugLogDo", "messageIn<hit.gameobjectOut")
            + On("Start", "push.In", "kin.In", "freeze.Set")
            + "<on event='OnCollisionEnter' to='hit.In' args='hit.CollisionIn'/>",
            body, other);
        Player.Step();

        Assert.Equal(new Vector3(0, 0, 10), body.velocity);
        Assert.Same(wall.transform, Pin(g, "swept.transformOut"));
        Assert.True(other.isKinematic);
        Assert.False(other.useGravity);
        // mass is read after kin and grav and reports the body's unchanged mass of 1.
        Assert.Equal(1f, Pin(g, "mass.massOut"));
        Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY, other.constraints);

        // At 10 units per second, mover has to cross 3 units to reach the wall, which half a
        // second covers. Its collision logs the wall's GameObject.
        Run(0.5f);
        Assert.Equal("wall (UnityEngine.GameObject)", log.Last());
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void CameraAndPhysicsBlocksConvertPointsAndCastIntoTheScene()
    {
        // The MainCamera tag makes this camera the one that Camera.main returns. That is the
        // camera the main block checks.
        GameObject eye = new GameObject("eye") { tag = "MainCamera" };
        eye.transform.position = new Vector3(0, 0, -10);
        Camera cam = eye.AddComponent<Camera>();
        GameObject box = new GameObject("box");
        box.AddComponent<BoxCollider>();
        // (600,400) is the centre of the 1200 by 800 screen that the screen-size test reads. The
        // ray therefore runs from (0,0,-10) straight along +z and hits the unit box at the origin
        // on its near face, z = -0.5.
        VizioComponent g = Graph(
              B("ray", "CameraScreenPointToRayDo", "CameraIn@0", "positionIn=600,400,0", "Exit>cast.In")
            + B("cast", "PhysicsRaycastDo11", "rayIn<ray.result", "distanceIn=100", "layerMaskIn=-1", "TRUE>what.In")
            + B("what", "RaycastHittransformGet", "RaycastHitIn<cast.hitInfoOut", "Exit>where.In")
            + B("where", "RaycastHitpointGet", "RaycastHitIn<cast.hitInfoOut")
            + B("ball", "PhysicsSphereCastDo2", "originIn=0.8,0,-10", "radiusIn=0.5", "directionIn=0,0,1", "distanceIn=100", "layerMaskIn=-1")
            + B("near", "PhysicsOverlapSphereDo", "positionIn=0,0,1", "radiusIn=1", "layerMaskIn=-1")
            + B("screen", "CameraWorldToScreenPointDo", "CameraIn@0", "positionIn=0,0,0")
            + B("view", "CameraWorldToViewportPointDo", "CameraIn@0", "positionIn=0,0,0")
            + B("sview", "CameraScreenToViewportPointDo", "CameraIn@0", "positionIn=300,200,0")
            + B("fov", "CamerafovSet", "CameraIn@0", "fovIn=30", "Exit>getfov.In")
            + B("getfov", "CamerafovGet", "CameraIn@0")
            + B("main", "CameramainGet")
            + On("Start", "ray.In", "ball.In", "near.In", "screen.In", "view.In", "sview.In", "fov.In"),
            cam);
        Player.Step();

        Assert.Same(box.transform, Pin(g, "what.transformOut"));
        Near(new Vector3(0, 0, -0.5f), Pin(g, "where.pointOut"));
        Assert.Equal(true, Pin(g, "ball.result"));
        Assert.Same(box.GetComponent<Collider>(), ((Collider[])Pin(g, "near.result")).Single());
        // The world origin is at the screen centre. Its z is the distance from the camera, which
        // is 10.
        Near(new Vector3(600, 400, 10), Pin(g, "screen.result"));
        Near(new Vector3(0.5f, 0.5f, 10), Pin(g, "view.result"));
        // (300,200) on a 1200 by 800 screen is a quarter of each dimension. Screen z stays 0.
        Near(new Vector3(0.25f, 0.25f, 0), Pin(g, "sview.result"));
        Assert.Equal(30f, cam.fieldOfView);
        Assert.Equal(30f, Pin(g, "getfov.fovOut"));
        Assert.Same(cam, Pin(g, "main.main"));
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void AnimationAndParticleBlocksPlayStopAndEmit()
    {
        // Setting clip gives the Animation a default clip, "run". Play without a name plays it,
        // and CrossFade later switches to "idle".
        Animation anim = new GameObject("actor").AddComponent<Animation>();
        anim.clip = new AnimationClip { name = "run", wrapMode = WrapMode.Loop };
        anim.AddClip(new AnimationClip { name = "idle", wrapMode = WrapMode.Loop }, "idle");
        ParticleSystem smoke = new GameObject("smoke").AddComponent<ParticleSystem>(), sparks = new GameObject("sparks").AddComponent<ParticleSystem>();
        // With an emission rate of 0, the particle count comes only from the Emit block, which
        // makes exactly 5.
        smoke.emissionRate = 0f;
        // sparks is already playing, so halt has something to stop.
        sparks.Play();
        ParticleEmitter emitter = new GameObject("emitter").AddComponent<ParticleEmitter>();
        // References are anim, smoke, sparks and emitter, at indexes 0 to 3. play's TRUE trigger
        // leads to the isPlaying and clip reads and then to the cross-fade.
        VizioComponent g = Graph(
              B("play", "AnimationPlayDo", "AnimationIn@0", "TRUE>playing.In")
            + B("playing", "AnimationisPlayingGet", "AnimationIn@0", "Exit>clip.In")
            + B("clip", "AnimationclipGet", "AnimationIn@0", "Exit>fade.In")
            + B("fade", "AnimationCrossFadeDo2", "AnimationIn@0", "animationIn=idle")
            + B("burst", "ParticleSystemPlayDo1", "ParticleSystemIn@1", "withChildrenIn=true", "Exit>emit.In")
            + B("emit", "ParticleSystemEmitDo", "ParticleSystemIn@1", "countIn=5", "Exit>once.In")
            + B("once", "ParticleSystemloopSet", "ParticleSystemIn@1", "loopIn=false", "Exit>length.In")
            + B("length", "ParticleSystemdurationGet", "ParticleSystemIn@1")
            + B("halt", "ParticleSystemStopDo1", "ParticleSystemIn@2", "withChildrenIn=true")
            + B("off", "ParticleEmitteremitSet", "ParticleEmitterIn@3", "emitIn=false")
            + On("Start", "play.In", "burst.In", "halt.In", "off.In"),
            anim, smoke, sparks, emitter);
        Player.Step();

        Assert.Equal(true, Pin(g, "playing.isplayingOut"));
        Assert.Same(anim.clip, Pin(g, "clip.clipOut"));
        Assert.True(anim.IsPlaying("idle") && !anim.IsPlaying("run"), "the cross-fade ends on idle");
        Assert.True(smoke.isPlaying);
        Assert.Equal(5, smoke.particleCount);
        Assert.False(smoke.loop);
        Assert.Equal(5f, Pin(g, "length.durationOut"));
        Assert.False(sparks.isPlaying);
        Assert.False(emitter.emit);
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void ApplicationScreenTimeInputAndResourceBlocksReadAndSetTheEngine()
    {
        // Registers the resource, scene, axis and touch in the Player before the graph reads them.
        // The graph's blocks get them through the engine's own Resources, Application and Input
        // calls.
        Texture2D flag = new Texture2D(2, 2);
        Player.RegisterResource("art/flag", flag);
        Player.RegisterScene(3, "Level3", null);
        Player.SetAxis("Horizontal", 0.5f);
        Player.SetTouches(Player.Touch(0, 10, 10, TouchPhase.Began));
        // Start runs slow and load once. Update runs the input blocks on every step. Note that
        // slow's pin is named timeScale, without the In suffix.
        VizioComponent g = Graph(
              B("w", "ScreenwidthGet") + B("h", "ScreenheightGet") + B("dt", "TimedeltaTimeGet") + B("platform", "ApplicationplatformGet")
            + B("slow", "TimetimeScaleSet", "timeScale=0.5")
            + B("key", "InputGetKeyDo1", "keyIn=Space", "TRUE>down.In", "FALSE>up.In")
            + B("down", "DebugLogDo", "messageIn=space") + B("up", "DebugLogDo", "messageIn=no space")
            + B("click", "InputGetMouseButtonDownDo", "buttonIn=0", "TRUE>clicked.In")
            + B("mouse", "InputmousePositionGet")
            + B("clicked", "DebugLogDo", "messageIn<mouse.mousePosition")
            + B("axis", "InputGetAxisDo", "axisNameIn=Horizontal")
            + B("touch", "InputGetTouchDo", "indexIn=0", "Exit>phase.In")
            + B("phase", "TouchphaseGet", "TouchIn<touch.result")
            + B("load", "ResourcesLoadDo", "pathIn=art/flag")
            + B("level", "ApplicationLoadLevelDo", "indexIn=3")
            + On("Start", "slow.In", "load.In") + On("Update", "key.In", "click.In", "axis.In", "touch.In")
            + "<on message='LOAD' to='level.In'/>");
        // In the first step no key is down, so FALSE logs "no space". The mouse button is not down
        // either, so click takes no trigger.
        Player.Step();
        Player.SetKeys(KeyCode.Space);
        Player.SetMouse(100, 50, 0);
        // In the second step Space is held and the mouse is set. key logs "space" and click logs
        // mouse.mousePosition, which is pulled through the link.
        Player.Step();

        Assert.Equal(new[] { "no space", "space", "(100.0, 50.0, 0.0)" }, log);
        Assert.Equal(new object[] { 1200, 800 }, new[] { Pin(g, "w.width"), Pin(g, "h.height") });
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(0.01f, (float)Pin(g, "dt.deltaTime"), 5);
        Assert.Equal(RuntimePlatform.WindowsPlayer, Pin(g, "platform.platform"));
        Assert.Equal(0.5f, Pin(g, "axis.result"));
        Assert.Equal(TouchPhase.Began, Pin(g, "phase.phaseOut"));
        Assert.Same(flag, Pin(g, "load.result"));

        // A message entry runs as soon as the message is sent. The level load itself completes in
        // the next step.
        MessageManager.SendMsg("LOAD");
        Player.Step();
        Assert.Equal(3, Application.loadedLevel);
        // Unity's == reports the graph as null after the old scene's objects are destroyed.
        Assert.True(g == null, "the load took the graph with the old scene");
        Assert.Empty(BrokenBlocks.Blocks);
    }

    [Fact]
    public void GuiBlocksRunInsideOnGuiWithTheLayoutGroupAroundTheirChain()
    {
        // GUI.color and GUI.enabled are static and outlive the test, so finally resets them even
        // if an assert fails.
        try
        {
            // row is the only OnGUI entry. Its Exit chain runs toggle (TRUE, since the value is
            // true), button and button2 (FALSE, since nothing is clicked), space, label and drawn.
            // After that, custom0 runs tint, off and tinted, matching test one's order of Exit
            // before custom triggers.
            Graph(B("style", "GUIStyleConstructor1", "Exit>normal.In")
                + B("normal", "GUIStylenormalGet", "GUIStyleIn<style.result", "Exit>bg.In")
                + B("bg", "GUIStyleStatebackgroundGet", "GUIStyleStateIn<normal.normalOut")
                + B("content", "GUIContentConstructor4", "textIn=ok", "tooltipIn=press")
                + B("row", "GUILayoutBeginHorizontalDo", "Exit>toggle.In", "custom0>tint.In")
                + B("toggle", "GUILayoutToggleDo1", "valueIn=true", "textIn=sound", "TRUE>button.In")
                + B("button", "GUILayoutButtonDo4", "textIn=go", "styleIn<style.result", "FALSE>button2.In")
                + B("button2", "GUILayoutButtonDo5", "contentIn<content.result", "styleIn<style.result", "FALSE>space.In")
                + B("space", "GUILayoutSpaceDo", "pixelsIn=4", "Exit>label.In")
                + B("label", "GUILabelDo", "positionIn=0,0,100,20", "textIn=score", "Exit>drawn.In")
                + B("drawn", "DebugLogDo", "messageIn=drawn")
                + B("tint", "GUIcolorSet", "color=1,0,0,1", "Exit>off.In")
                + B("off", "GUIenabledSet", "enabled=false", "Exit>tinted.In")
                + B("tinted", "DebugLogDo", "messageIn=tinted")
                + B("tick", "DebugLogDo", "messageIn=update")
                + On("Start", "style.In", "content.In") + On("Update", "tick.In") + On("OnGUI", "row.In"));
            // Each of the two steps logs update, then drawn and tinted.
            Player.Step(2);

            Assert.Equal(new[] { "update", "drawn", "tinted", "update", "drawn", "tinted" }, log);
            // The color and enabled flag last set by the graph are still in effect after the
            // steps.
            Assert.Equal(Color.red, GUI.color);
            Assert.False(GUI.enabled);
            Assert.Empty(BrokenBlocks.Blocks);
        }
        finally
        {
            GUI.color = Color.white;
            GUI.enabled = true;
        }
    }

    [Fact]
    public void MessagesFromGameCodeStartTheGraphEntriesKeyedByThemWithTheirArguments()
    {
        // On a, the args attribute feeds each message's argument into the block's messageIn pin,
        // so DebugLogDo prints the argument.
        VizioComponent a = Graph(new GameObject("a"),
              B("click", "DebugLogDo") + B("press", "DebugLogDo") + B("ping", "DebugLogDo", "messageIn=A")
            + "<on message='NGUI/OnClick' to='click.In' args='click.messageIn'/><on message='NGUI/OnPress' to='press.In' args='press.messageIn'/>"
            + "<on message='PING' to='ping.In'/>");
        VizioComponent b = Graph(new GameObject("b"),
              B("press", "DebugLogDo") + B("ping", "DebugLogDo", "messageIn=B")
            + "<on message='NGUI/OnPress' to='press.In' args='press.messageIn'/><on message='PING' to='ping.In'/>");
        // The forwarder is created inactive, so that target and onClick are set before it wakes.
        GameObject button = new GameObject("button");
        button.SetActive(false);
        NGUI_2_Universe forward = button.AddComponent<NGUI_2_Universe>();
        forward.target = a.gameObject;
        forward.onClick = true;
        button.SetActive(true);

        // OnClick reaches only the target graph a. It arrives with the button GameObject as its
        // argument, which logs as "button (UnityEngine.GameObject)".
        button.SendMessage("OnClick");
        // OnPress reaches both graphs, a and then b, and each logs the argument as "True".
        button.SendMessage("OnPress", true);
        // Sending to b alone runs only b's PING entry, logging "B".
        MessageManager.SendMsg(b, "PING");
        b.enabled = false;
        // With b disabled, the broadcast PING runs only a's entry, logging "A".
        MessageManager.SendMsg("PING");

        // OnClick goes to the target's graph only; OnPress (not targeted) to every graph.
        Assert.Equal(new[] { "button (UnityEngine.GameObject)", "True", "True", "B", "A" }, log);
    }

    [Fact]
    public void FsmTesterSwitchesTheGraphStateByKeyAndEnteringAStateStartsItsEntry()
    {
        // The graph has two groups, Mode (Idle, Run) and Menu (Closed, Open). Only Idle and Run
        // have entries.
        VizioComponent g = Graph(B("idle", "DebugLogDo", "messageIn=idle") + B("run", "DebugLogDo", "messageIn=run")
            + "<fsm group='Mode'><state name='Idle'/><state name='Run'/></fsm><fsm group='Menu'><state name='Closed'/><state name='Open'/></fsm>"
            + "<on state='Idle' to='idle.In'/><on state='Run' to='run.In'/>");
        GameObject tester = new GameObject("tester");
        tester.SetActive(false);
        // Both testers are set while the object is inactive. run keeps its default key, which the
        // Alpha1 press below reaches, and missing listens for Alpha2.
        FsmTester run = tester.AddComponent<FsmTester>(), missing = tester.AddComponent<FsmTester>();
        run.vizioComponent = missing.vizioComponent = g;
        run.stateId = "Run";
        missing.stateId = "Missing";
        missing.testKey = KeyCode.Alpha2;
        tester.SetActive(true);

        // The first step enters Idle, the first state of Mode, and logs "idle".
        Player.Step();
        Player.SetKeys(KeyCode.Alpha2);
        // Alpha2 asks for "Missing", a state that no group has. Nothing is logged and Mode stays
        // in Idle.
        Player.Step(2);
        Assert.Equal(new[] { "idle" }, log);

        Player.SetKeys(KeyCode.Alpha1);
        Player.Step(2);
        Assert.Equal(new[] { "idle", "run" }, log);
        // Run is the second state of its group, so its id is 1.
        Assert.Equal(new object[] { "Run", 1 }, new object[] { g.GetGroupForState("Idle").currentStateName, g.GetGroupForState("Idle").currentStateId });
        // Switching Mode leaves Menu in its first state, Closed.
        Assert.Equal("Closed", g.GetGroupForState("Open").currentStateName);
    }

    [Fact]
    public void GameBlocksBranchOnTheAspectRatioAndSnapshotATransform()
    {
        const string R = "Obvobex.Vizio.Runtime.Blocks.";
        Transform ship = new GameObject("ship").transform;
        ship.position = new Vector3(1, 2, 3);
        ship.rotation = Quaternion.Euler(0, 0, -10);
        // Each of the three TransformGetPosRot blocks is entered through Get, and its Done trigger
        // runs took. empty has no variableIn, and wrong gives it a string.
        VizioComponent g = Graph(
              B("ratio", R + "GetScreenAspectRAtio", "4/3>a.In", "16/10>b.In", "16/9>c.In", "OTHER>d.In")
            + B("a", "DebugLogDo", "messageIn=4/3") + B("b", "DebugLogDo", "messageIn=16/10")
            + B("c", "DebugLogDo", "messageIn=16/9") + B("d", "DebugLogDo", "messageIn=other")
            + B("snap", R + "TransformGetPosRot", "variableIn@0", "Done>took.In")
            + B("took", "DebugLogDo", "messageIn<snap.rotationEulerOut")
            + B("empty", R + "TransformGetPosRot", "Done>took.In")
            + B("wrong", R + "TransformGetPosRot", "variableIn:System.String=ship", "Done>took.In")
            + On("Start", "snap.Get", "empty.Get", "wrong.Get") + "<on message='MEASURE' to='ratio.Get'/>",
            ship);
        // Each size is measured at once by the message, without stepping. 1024x768 is 4/3 and
        // 1280x800 is 16/10. The portrait 1080x1920 still counts as 16/9, so the ratio does not
        // depend on orientation. 2560x1080 matches none of them.
        foreach (var (w, h) in new[] { (1024, 768), (1280, 800), (1080, 1920), (2560, 1080) })
        {
            Player.SetScreen(w, h);
            MessageManager.SendMsg("MEASURE");
        }
        Assert.Equal(new[] { "4/3", "16/10", "16/9", "other" }, log);
        Assert.Equal(new Vector2(1, 1), Pin(g, "ratio.ratioOut"));

        // The step runs snap, empty and wrong, in that order.
        Player.Step();
        // A z rotation of -10 degrees reads back through eulerAngles as 350.
        Assert.Equal("(0.0, 0.0, 350.0)", log.Last());
        Near(new Vector3(1, 2, 3), Pin(g, "snap.positionOut"));
        // The four ratio lines and one took line make 5. empty and wrong fail before they reach
        // Done.
        Assert.Equal(5, log.Count);
        string broken = Broken("TransformGetPosRot");
        Assert.Contains("In value is NULL", broken);
        Assert.Contains("InvalidCastException", broken);
    }

    [Fact]
    public void FsmBlocksFireAsTheStateTurnsOnAndOffAndReportItsCondition()
    {
        const string R = "Obvobex.Vizio.Runtime.Blocks.";
        // Clearing the listeners removes any AIM_ON watcher left over from an earlier test.
        Obvobex.AGUI.Message.Manager.ClearListeners(); // and the FSM states with them
        VizioComponent g = Graph(
              B("changed", R + "UIIOnFSMChanged", "state=AIM_ON", "ENABLED>enabled.In", "DISABLED>disabled.In")
            + B("enabled", "DebugLogDo", "messageIn=enabled") + B("disabled", "DebugLogDo", "messageIn=disabled")
            + B("active", R + "UIIOnFSMStateActive", "state=AIM_ON", "ON>on.In", "OFF>off.In")
            + B("on", "DebugLogDo", "messageIn=on") + B("off", "DebugLogDo", "messageIn=off")
            + "<on message='CHECK' to='active.CheckState'/>");
        var aim = new[] { Obvobex.AGUI.FSM.FSMStates.AIM_ON, Obvobex.AGUI.FSM.FSMStates.AIM_OFF };

        // CHECK runs active.CheckState through a message entry, before Start. It logs "off", while
        // changed stays silent.
        Obvobex.AGUI.FSM.FSMCore.SetStateOn(aim[1], this); // before Start: nothing watches yet
        MessageManager.SendMsg("CHECK");
        // After Start, changed watches AIM_ON. Turning AIM_ON on logs "enabled", and turning
        // AIM_OFF on logs "disabled". Each CHECK in between reports the state at that moment.
        Player.Step();
        Obvobex.AGUI.FSM.FSMCore.SetStateOn(aim[0], this);
        MessageManager.SendMsg("CHECK");
        Obvobex.AGUI.FSM.FSMCore.SetStateOn(aim[1], this);
        MessageManager.SendMsg("CHECK");
        Assert.Equal(new[] { "off", "enabled", "on", "disabled", "off" }, log);

        // A destroyed graph no longer watches the state.
        Object.Destroy(g.gameObject);
        // Destroy takes effect during the step, and from then on the graph's watcher no longer
        // logs.
        Player.Step();
        Obvobex.AGUI.FSM.FSMCore.SetStateOn(aim[0], this);
        Assert.Equal(5, log.Count);
        Assert.Empty(BrokenBlocks.Blocks);
    }
}
