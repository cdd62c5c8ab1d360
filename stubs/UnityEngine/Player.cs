// Stand-in for the Unity engine (not Unity's code): the player loop on simulated time, scenes, and
// each enabled camera's render messages, and the few host-only members (register a scene or a resource, make a prefab, set screen and input,
// step frames, reset) through which a host or a test does Unity's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Player
    {
        // ---- host-only members ----

        /// Registers the builder of a scene: it creates the scene's GameObjects when the scene loads.
        public static void RegisterScene(int index, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == index);
            scenes.Add(new Scene { index = index, name = name, build = build });
        }

        /// Makes an asset available to Resources.Load under the path.
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        /// A GameObject that is an asset, as a prefab is: its scripts do not wake or update, its
        /// Instantiated copies do.
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name, true) { asset = true };
            return go;
        }

        /// The frame's simulated length in seconds (the fixed step is Time.fixedDeltaTime).
        public static float FrameTime = 0.02f;

        /// Whatever stands for the web page around a web player: gets Application.ExternalCall(function, args)
        /// and ExternalEval (as "eval", script).
        public static Action<string, object[]> page;

        /// What stands for the app's Java side on Android: gets AndroidJavaObject.Call as
        /// (the object's class, method, args).
        public static Action<string, string, object[]> java;

        /// Makes content available to WWW under a URL (there is no network).
        public static void RegisterUrl(string url, byte[] content) { urls[url] = content; }

        /// Outside code (the web page, a plugin, another thread) gets its turn between frames: the
        /// action runs on the main thread at the start of the next frame, as Unity delivers a plugin's
        /// UnitySendMessage.
        public static void FromOutside(Action action) { lock (outside) outside.Add(action); }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform platform, SystemLanguage language)
        {
            Application.platform = platform;
            Application.systemLanguage = language;
        }

        /// The mouse at a screen point, with the buttons held down.
        public static void SetMouse(float x, float y, params int[] heldButtons)
        {
            Input.mouse = new Vector3(x, y, 0f);
            Input.buttons.Clear();
            foreach (int b in heldButtons) Input.buttons.Add(b);
        }

        public static void SetKeys(params KeyCode[] held)
        {
            Input.keys.Clear();
            foreach (KeyCode k in held) Input.keys.Add(k);
        }

        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        /// Presses an IMGUI button: the next GUI.Button or GUILayout.Button drawn with this text
        /// returns true, once, as after a click on it.
        public static void PressButton(string text) { GUI.pressed.Add(text); }

        public static void SetAcceleration(Vector3 acceleration) { Input.accelerationField = acceleration; }

        public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }

        public static Touch Touch(int fingerId, float x, float y, TouchPhase phase, float dx = 0f, float dy = 0f, int tapCount = 1)
        {
            return new Touch
            {
                fingerIdField = fingerId, positionField = new Vector2(x, y), deltaPositionField = new Vector2(dx, dy),
                phaseField = phase, tapCountField = tapCount, deltaTimeField = FrameTime
            };
        }

        /// Runs frames; stops early once Application.Quit was called. Returns the frames run.
        public static int Step(int frames = 1)
        {
            int n = 0;
            while (n < frames && !quitRequested) { Frame(); n++; }
            if (quitRequested && !quitSent)
            {
                quitSent = true;
                foreach (MonoBehaviour mb in scripts.ToList())
                    if (mb.IsLive) Messages.Send(mb, "OnApplicationQuit", null, false);
            }
            return n;
        }

        public static bool QuitRequested { get { return quitRequested; } }

        /// Destroys everything and forgets scenes, resources, prefs, input and time: a fresh player.
        public static void Reset()
        {
            foreach (Object o in all.ToList())
            {
                if (o is GameObject go && go.transform.parent == null) go.DestroyNow();
                o.destroyed = true;
            }
            all.Clear(); scripts.Clear(); pendingDestroys.Clear(); timedDestroys.Clear();
            scenes.Clear(); resources.Clear(); PlayerPrefs.DeleteAll(); Input.Reset();
            pendingLoad = null; quitRequested = quitSent = false; page = null; java = null;
            urls.Clear(); GUI.pressed.Clear(); lock (outside) outside.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.fixedTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount++; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; FrameTime = 0.02f;
            fixedAccumulator = 0f; levelLoadTime = 0f; renderSource = renderDestination = null; Camera.current = null;
            Application.loadedLevel = -1; Application.loadedLevelName = "";
            Application.platform = RuntimePlatform.WindowsPlayer; Application.systemLanguage = SystemLanguage.English;
            Application.logCallback = null;
            MediaState.Reset(); LocationService.Reset();
            SetScreen(1024, 768);
        }

        /// A text asset with the given text, as an imported text file is.
        public static TextAsset TextAsset(string name, string text) { return new TextAsset(name, text); }

        /// The on-screen keyboard now open (null when none was): the host types into its text.
        public static TouchScreenKeyboard Keyboard { get { return TouchScreenKeyboard.current; } }

        /// Closes the on-screen keyboard as its Done key does.
        public static void CloseKeyboard() { TouchScreenKeyboard.current.done = true; TouchScreenKeyboard.current.active = false; }

        /// Lets the location service run and report this position.
        public static void SetLocation(float latitude, float longitude) { LocationService.enabledByUser = true; LocationService.data = new LocationInfo { latitude = latitude, longitude = longitude }; }

        // ---- what the engine keeps ----

        internal class Scene { public int index; public string name; public Action build; }

        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, byte[]> urls = new Dictionary<string, byte[]>();
        static readonly List<Action> outside = new List<Action>();
        internal static readonly List<Object> all = new List<Object>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        internal static bool quitRequested;
        static bool quitSent;
        static Scene pendingLoad;
        static bool pendingAdditive;
        static float fixedAccumulator;
        internal static float levelLoadTime;

        internal static void Track(Object o) { all.Add(o); }

        internal static void NewComponent(Component c)
        {
            if (c is MonoBehaviour mb && !scripts.Contains(mb)) scripts.Add(mb);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return all.OfType<GameObject>().Where(g => !g.destroyed && !g.IsAsset).ToList();
        }

        internal static List<Object> LiveObjects(Type type)
        {
            return all.Where(o => !o.destroyed && type.IsInstanceOfType(o) && IsLiveObject(o)).ToList();
        }

        static bool IsLiveObject(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            return go == null || (go.activeInHierarchy && !go.IsAsset);
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name, false);
                if (t != null) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        internal static void RequestLoad(int index, string name, bool additive)
        {
            Scene s = scenes.FirstOrDefault(x => name == null ? x.index == index : x.name == name);
            if (s == null)
            {
                Debug.Log("Level '" + (name ?? index.ToString()) + "' is not registered by the host: it loads empty.");
                s = new Scene { index = index, name = name ?? "", build = null };
            }
            pendingLoad = s;
            pendingAdditive = additive;
        }

        // ---- one frame ----

        static IEnumerable<MonoBehaviour> Live() { return scripts.ToList().Where(mb => mb.IsLive); }

        static void Frame()
        {
            Time.frameCount++;
            float dt = FrameTime;
            Time.realtimeSinceStartup += dt;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = Math.Min(dt, Time.maximumDeltaTime) * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            List<Action> fromOutside;
            lock (outside) { fromOutside = outside.ToList(); outside.Clear(); }
            foreach (Action act in fromOutside) act();

            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.IsLive) { mb.started = true; Messages.Send(mb, "Start", null, false); }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Resume(Coroutine.Wait.Fixed);
                Time.deltaTime = frameDelta;
            }

            MouseEvents();
            Call("Update");
            Resume(Coroutine.Wait.Frame);
            Call("LateUpdate");
            Renderer.UpdateVisibility();
            foreach (Camera cam in Camera.allCameras) RenderMessages(cam);
            Call("OnGUI");
            Resume(Coroutine.Wait.EndOfFrame);

            foreach (var pair in timedDestroys.Where(p => p.Key <= Time.time).ToList())
            {
                timedDestroys.Remove(pair);
                pendingDestroys.Add(pair.Value);
            }
            foreach (Object o in pendingDestroys.ToList()) Object.DestroyImmediate(o);
            pendingDestroys.Clear();
            if (pendingLoad != null) LoadNow();
            all.RemoveAll(o => o.destroyed);
            scripts.RemoveAll(o => o.destroyed);
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.IsLive && mb.started) Messages.Send(mb, message, null, false);
        }

        static void Resume(Coroutine.Wait phase)
        {
            foreach (MonoBehaviour mb in scripts.ToList())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine co in mb.coroutines.ToList())
                    if (!co.Done && co.Ready(phase)) co.Advance();
            }
        }

        static void LoadNow()
        {
            Scene s = pendingLoad;
            pendingLoad = null;
            if (!pendingAdditive)
            {
                foreach (GameObject go in all.OfType<GameObject>().Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad && !g.asset).ToList())
                    go.DestroyNow();
                Application.loadedLevel = s.index;
                Application.loadedLevelName = s.name;
                levelLoadTime = Time.time;
            }
            s.build?.Invoke();
            foreach (MonoBehaviour mb in Live())
                Messages.Send(mb, "OnLevelWasLoaded", s.index, true);
        }

        // ---- render messages: nothing is drawn ----

        static RenderTexture renderSource, renderDestination;

        /// Sends the live scripts on the camera's GameObject OnPreRender, OnPostRender, then
        /// OnRenderImage (source, destination) for each image effect, in Unity's order. The images are
        /// two screen-sized RenderTextures kept here; each effect's destination is the next one's source.
        internal static void RenderMessages(Camera cam)
        {
            if (Camera.current != null) return; // a camera does not render from inside another's messages
            if (renderSource == null || renderSource.width != Screen.width || renderSource.height != Screen.height)
            {
                renderSource = new RenderTexture(Screen.width, Screen.height, 24);
                renderDestination = new RenderTexture(Screen.width, Screen.height, 24);
            }
            Camera.current = cam;
            try
            {
                List<MonoBehaviour> receivers = cam.gameObject.components.OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour mb in receivers)
                    if (mb.IsLive && mb.started) Messages.Send(mb, "OnPreRender", null, false);
                foreach (MonoBehaviour mb in receivers)
                    if (mb.IsLive && mb.started) Messages.Send(mb, "OnPostRender", null, false);
                foreach (MonoBehaviour mb in receivers)
                    if (mb.IsLive && mb.started && Messages.SendTwo(mb, "OnRenderImage", renderSource, renderDestination))
                    {
                        RenderTexture done = renderDestination;
                        renderDestination = renderSource;
                        renderSource = done;
                    }
            }
            finally { Camera.current = null; }
        }

        // ---- OnMouse* messages: the collider under the mouse, seen through the main camera ----

        static GameObject mouseOver, mouseDownOn;

        static void MouseEvents()
        {
            Camera cam = Camera.main;
            GameObject hitObject = null;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity))
                hitObject = hit.collider.gameObject;
            if (mouseOver != hitObject)
            {
                if (mouseOver != null) mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                if (hitObject != null) hitObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                mouseOver = hitObject;
            }
            if (hitObject != null) hitObject.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0) && hitObject != null)
            {
                mouseDownOn = hitObject;
                hitObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButton(0) && mouseDownOn != null)
                mouseDownOn.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0) && mouseDownOn != null)
            {
                mouseDownOn.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (mouseDownOn == hitObject) mouseDownOn.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
                mouseDownOn = null;
            }
        }
    }
}
