// The cameras. Image effects and the water simulation do their work in the render messages
// each enabled camera gets after LateUpdate, and the zoom camera rides its curve under a pinch.
using System.Collections.Generic;
using Obvobex.AGUI.FSM;
using Obvobex.AGUI.Message;
using Obvobex.Vizio.Runtime;
using UnityEngine;
using Xunit;

public class GameCameraTests : PlayerTest
{
    [Fact]
    public void AZoomCameraOnACurveWithoutItsAimPointTakesTheSightCameraInstead()
    {
        ShipCurve(3);
        var sight = new GameObject("SightCamera") { tag = "GUI_SigntCamera" };
        sight.transform.rotation = Quaternion.Euler(40, 0, 0);
        var zoom = new GameObject("ZoomCamera");
        zoom.SetActive(false);
        zoom.AddComponent<Camera>();
        zoom.AddComponent<TwoFingersZoom>();

        var start = System.Threading.Tasks.Task.Run(() => { zoom.SetActive(true); Player.Step(1); });
        Assert.True(start.Wait(5000), "the zoom camera's Start does not return");
        Assert.Equal(40f, zoom.transform.eulerAngles.x, 2);
    }

    /// RainDrops as the scene holds it; the test reads the material the effect draws with.
    class RainDropsOnCamera : RainDrops
    {
        public Material Effect { get { return material; } }
    }

    public GameCameraTests()
    {
        Manager.ClearListeners();
        FSMCore.GetActiveFSMStatesList();
        FSMCore.ClearAllStates();
    }

    static List<string> Errors()
    {
        var errors = new List<string>();
        Application.RegisterLogCallback((text, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(text); });
        return errors;
    }

    [Fact]
    public void TheRainEffectDrawsEachFrameOverTheCopiedImageAndTheWaterStepsThroughItsCameraRenders()
    {
        List<string> errors = Errors();
        var main = new GameObject("Main Camera") { tag = "MainCamera" };
        main.SetActive(false);
        main.AddComponent<Camera>();
        RainDropsOnCamera rain = main.AddComponent<RainDropsOnCamera>();
        rain.shader = Shader.Find("RainDrops");
        rain.gridMesh = new Mesh();
        rain.aspect = 1.5f;
        rain.drop1 = new Vector4(0.2f, 0.3f, 0.1f, 1f);
        main.SetActive(true);

        // The water simulation on its own camera, as GameEffectsTests sets it up.
        var view = new GameObject("View") { tag = "GUI_CameraAround" };
        view.transform.position = new Vector3(0, 10, -10);
        view.AddComponent<Camera>().enabled = false;
        new GameObject("Ship") { tag = "Player" };
        var water = new GameObject("Water");
        water.AddComponent<BoxCollider>().size = new Vector3(100, 0.1f, 100);
        var sim = new GameObject("WaterSimulation");
        sim.SetActive(false);
        Camera simCamera = sim.AddComponent<Camera>();
        WaterSimulation simulation = sim.AddComponent<WaterSimulation>();
        simulation.thisCamera = simCamera;
        simulation.waterObject = water;
        simulation.waterSimulationMaterial = new Material(Shader.Find("WaterSimulation"));
        simulation.splashTexture = new Texture2D(32, 32);
        sim.SetActive(true);

        Player.Step(1);
        // The effect got the frame: the source image it draws from is screen-sized, and drawing now
        // goes to the other image, the destination, with the effect's aspect and drop.
        Texture source = rain.Effect.GetTexture("_MainTex");
        Assert.IsType<RenderTexture>(source);
        Assert.Equal(1200, source.width);
        Assert.Equal(800, source.height);
        Assert.NotNull(RenderTexture.active);
        Assert.NotSame(source, RenderTexture.active);
        Assert.Equal(1200, RenderTexture.active.width);
        Assert.Equal(1.5f, rain.Effect.GetFloat("_aspect"));
        Assert.Equal(new Color(0.2f, 0.3f, 0.1f, 1f), rain.Effect.GetColor("_drop1"));

        // It runs every frame: a new drop reaches the material on the next one.
        rain.drop1 = new Vector4(0.7f, 0.6f, 0.05f, 0.5f);
        Player.Step(1);
        Assert.Equal(new Color(0.7f, 0.6f, 0.05f, 0.5f), rain.Effect.GetColor("_drop1"));

        // Once its camera is on, the water renders each frame (its post-render quad included) and its
        // ping-pong target alternates; nothing in the render messages fails.
        Player.Step(12);
        Assert.True(simCamera.enabled);
        RenderTexture target = simCamera.targetTexture;
        Player.Step(1);
        Assert.NotSame(target, simCamera.targetTexture);
        Assert.Same(target, simulation.waterSimulationMaterial.GetTexture("_waterSimulationTexture"));
        Assert.Empty(errors);

        // An effect without a shader turns itself off and draws nothing.
        rain.enabled = false;
        var bare = new GameObject("Bare") { tag = "MainCamera" };
        bare.SetActive(false);
        bare.AddComponent<Camera>();
        RainDropsOnCamera off = bare.AddComponent<RainDropsOnCamera>();
        bare.SetActive(true);
        Player.Step(1);
        Assert.False(off.enabled);
        Assert.Null(off.Effect.GetTexture("_MainTex"));
        Assert.Empty(errors);
    }

    /// Two fingers on the screen: they moved by ±spread/2 each along x this frame.
    static void Pinch(float distance, float spread)
    {
        Player.SetTouches(
            Player.Touch(0, 600 - distance / 2, 400, TouchPhase.Moved, spread / 2, 0),
            Player.Touch(1, 600 + distance / 2, 400, TouchPhase.Moved, -spread / 2, 0));
    }

    static void At(float z, GameObject camera)
    {
        Assert.True(Vector3.Distance(new Vector3(0, 5, z), camera.transform.position) < 1e-3f, "camera at " + camera.transform.position.z);
    }

    /// The ship's camera curve: points in a line 3 apart from the far point (z −10); the fourth,
    /// CurvePoint3 at z −1, is the aim point, turned 40° down.
    internal static void ShipCurve(int points)
    {
        var holder = new GameObject("CurveHolder");
        holder.AddComponent<ObvobexBezierCurve>();
        var ship = new GameObject("PlayerShip") { tag = "Player" };
        ship.transform.parent = holder.transform;
        for (int i = 0; i < points; i++)
        {
            var point = new GameObject("CurvePoint" + i);
            point.transform.parent = holder.transform;
            point.transform.position = new Vector3(0, 5, -10 + 3 * i);
            point.transform.rotation = Quaternion.Euler(i == 3 ? 40 : 0, 0, 0);
        }
    }

    [Fact]
    public void APinchMovesTheCameraAlongItsCurveTowardTheFarPointAndBackWithinItsEnds()
    {
        ShipCurve(4);
        var zoom = new GameObject("ZoomCamera");
        zoom.SetActive(false);
        zoom.AddComponent<Camera>();
        zoom.AddComponent<TwoFingersZoom>();
        zoom.SetActive(true);

        // It starts at the aim end, short of the end itself.
        Player.Step(1);
        At(-1.09f, zoom);
        Assert.Equal(40f, zoom.transform.eulerAngles.x, 2);

        // Fingers closing by 40 px: a fifth of the curve toward the far point per frame.
        Pinch(200, 40);
        Player.Step(1);
        At(-2.8f, zoom);
        Assert.InRange(zoom.transform.eulerAngles.x, 31.5f, 32.5f); // turned four fifths of the way to the aim point
        Player.Step(1);
        At(-4.6f, zoom);

        // A pinch of no more than 10 px leaves it where it is.
        Pinch(200, 8);
        Player.Step(3);
        At(-4.6f, zoom);

        // Pinching on, it stops just short of the far point.
        Pinch(200, 40);
        Player.Step(10);
        At(-9.91f, zoom);
        Assert.Equal(0f, zoom.transform.eulerAngles.x, 2);

        // Fingers opening take it back, and it stops short of the aim end.
        Pinch(240, -40);
        Player.Step(1);
        At(-8.2f, zoom);
        Player.Step(10);
        At(-1.09f, zoom);

        // The mouse wheel moves it the same way once the fingers are off.
        Player.SetTouches();
        Player.SetAxis("Mouse ScrollWheel", -0.5f);
        Player.Step(1);
        At(-5.5f, zoom);
    }
}
