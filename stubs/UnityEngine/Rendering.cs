// Stand-in for the Unity engine (not Unity's code): renderers, meshes, materials, shaders, textures,
// render targets, GL/Graphics no-ops, text assets, fonts and GUITexture, held as plain state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public bool useLightProbes;
        public Transform lightProbeAnchor;
        Material[] sharedMaterialsField = new Material[0];
        [NonSerialized] bool[] owned = new bool[0];
        [NonSerialized] bool visible;

        public bool isVisible { get { return visible; } }

        public Material sharedMaterial
        {
            get { return sharedMaterialsField.Length > 0 ? sharedMaterialsField[0] : null; }
            set { SetSlot(0, value, false); }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])sharedMaterialsField.Clone(); }
            set { sharedMaterialsField = value == null ? new Material[0] : (Material[])value.Clone(); owned = new bool[sharedMaterialsField.Length]; }
        }

        public Material material
        {
            get { return sharedMaterialsField.Length > 0 ? Instanced(0) : null; }
            set { SetSlot(0, value, true); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < sharedMaterialsField.Length; i++) Instanced(i);
                return (Material[])sharedMaterialsField.Clone();
            }
            set { sharedMaterials = value; for (int i = 0; i < owned.Length; i++) owned[i] = true; }
        }

        void SetSlot(int i, Material m, bool own)
        {
            if (sharedMaterialsField.Length <= i) Array.Resize(ref sharedMaterialsField, i + 1);
            if (owned == null || owned.Length != sharedMaterialsField.Length) Array.Resize(ref owned, sharedMaterialsField.Length);
            sharedMaterialsField[i] = m;
            owned[i] = own;
        }

        // As Unity does: the first get of material(s) swaps the shared material for a copy owned by this renderer.
        Material Instanced(int i)
        {
            if (owned == null || owned.Length != sharedMaterialsField.Length) Array.Resize(ref owned, sharedMaterialsField.Length);
            Material m = sharedMaterialsField[i];
            if (!owned[i] && m != null)
            {
                m = new Material(m);
                m.name = sharedMaterialsField[i].name + " (Instance)";
                sharedMaterialsField[i] = m;
            }
            owned[i] = true;
            return m;
        }

        internal virtual Mesh BoundsMesh
        {
            get { MeshFilter f = gameObject.GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; }
        }

        public Bounds bounds
        {
            get
            {
                Mesh mesh = BoundsMesh;
                if (mesh == null) return new Bounds(transform.position, Vector3.one);
                Bounds local = mesh.bounds;
                Vector3 min = local.min, max = local.max;
                var world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
                return world;
            }
        }

        // An inactive object is seen by no camera; it becomes visible again on the first frame after it is activated.
        internal override void Deactivate() { visible = false; }

        internal static void UpdateVisibility()
        {
            var planes = new List<KeyValuePair<Camera, Plane[]>>();
            foreach (Camera cam in Camera.allCameras)
                if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy)
                    planes.Add(new KeyValuePair<Camera, Plane[]>(cam, GeometryUtility.CalculateFrustumPlanes(cam)));
            foreach (Renderer r in (Renderer[])FindObjectsOfType(typeof(Renderer)))
            {
                if (r == null) continue;
                bool now = false;
                if (r.enabled && r.gameObject.activeInHierarchy)
                {
                    Bounds b = r.bounds;
                    foreach (var p in planes)
                        if ((p.Key.cullingMask & (1 << r.gameObject.layer)) != 0 && GeometryUtility.TestPlanesAABB(p.Value, b)) { now = true; break; }
                }
                if (now == r.visible) continue;
                r.visible = now;
                r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        internal override Mesh BoundsMesh { get { return sharedMesh; } }
    }

    public class TrailRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh sharedMeshField;
        [NonSerialized] bool ownsMesh;

        public Mesh sharedMesh { get { return sharedMeshField; } set { sharedMeshField = value; ownsMesh = false; } }

        public Mesh mesh
        {
            get
            {
                if (sharedMeshField == null) { sharedMeshField = new Mesh(); ownsMesh = true; }
                else if (!ownsMesh)
                {
                    Mesh copy = Instantiate(sharedMeshField);
                    copy.name = sharedMeshField.name + " Instance";
                    sharedMeshField = copy;
                    ownsMesh = true;
                }
                return sharedMeshField;
            }
            set { sharedMeshField = value; ownsMesh = true; }
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Color[] cols = new Color[0];
        int[] tris = new int[0];

        public Mesh() { name = ""; }

        public Bounds bounds { get; set; }
        public int vertexCount { get { return verts.Length; } }

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set
            {
                value = value ?? new Vector3[0];
                if (tris.Length > 0 && tris.Max() >= value.Length)
                {
                    Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                    return;
                }
                verts = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                value = value ?? new int[0];
                if (value.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
                if (value.Any(i => i < 0 || i >= verts.Length)) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                tris = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { SetChannel(ref norms, value, "normals"); } }
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { SetChannel(ref uvs, value, "uv"); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { SetChannel(ref cols, value, "colors"); } }

        void SetChannel<T>(ref T[] field, T[] value, string what)
        {
            value = value ?? new T[0];
            if (value.Length != 0 && value.Length != verts.Length)
            {
                Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return;
            }
            field = (T[])value.Clone();
        }

        public void Clear()
        {
            verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0]; tris = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(verts[0], Vector3.zero);
            for (int i = 1; i < verts.Length; i++) b.Encapsulate(verts[i]);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }

        /// <summary>
        /// Optimize does nothing in this stub, while Unity reorders the mesh's vertex and index
        /// data for faster rendering; the arrays here stay exactly as they were set.
        /// </summary>
        public void Optimize() { }
    }

    public class Material : Object, ICopyable
    {
        Dictionary<string, Color> colorProps = new Dictionary<string, Color>();
        Dictionary<string, float> floatProps = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectorProps = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> textureProps = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
            colorProps["_Color"] = Color.white;
            textureProps["_MainTex"] = null;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colorProps = new Dictionary<string, Color>(source.colorProps);
            floatProps = new Dictionary<string, float>(source.floatProps);
            vectorProps = new Dictionary<string, Vector4>(source.vectorProps);
            textureProps = new Dictionary<string, Texture>(source.textureProps);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        void ICopyable.AfterCopy()
        {
            colorProps = new Dictionary<string, Color>(colorProps);
            floatProps = new Dictionary<string, float>(floatProps);
            vectorProps = new Dictionary<string, Vector4>(vectorProps);
            textureProps = new Dictionary<string, Texture>(textureProps);
            offsets = new Dictionary<string, Vector2>(offsets);
            scales = new Dictionary<string, Vector2>(scales);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public bool HasProperty(string propertyName)
        {
            return colorProps.ContainsKey(propertyName) || floatProps.ContainsKey(propertyName)
                || vectorProps.ContainsKey(propertyName) || textureProps.ContainsKey(propertyName);
        }

        // A vector and a color property are the same four floats in Unity.
        public Color GetColor(string propertyName)
        {
            if (colorProps.TryGetValue(propertyName, out Color c)) return c;
            return vectorProps.TryGetValue(propertyName, out Vector4 v) ? new Color(v.x, v.y, v.z, v.w) : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string propertyName, Color color) { colorProps[propertyName] = color; vectorProps.Remove(propertyName); }
        public void SetVector(string propertyName, Vector4 vector) { vectorProps[propertyName] = vector; colorProps.Remove(propertyName); }

        public float GetFloat(string propertyName) { return floatProps.TryGetValue(propertyName, out float f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { floatProps[propertyName] = value; }

        public Texture GetTexture(string propertyName) { return textureProps.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetTexture(string propertyName, Texture texture) { textureProps[propertyName] = texture; }

        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; if (!textureProps.ContainsKey(propertyName)) textureProps[propertyName] = null; }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; if (!textureProps.ContainsKey(propertyName)) textureProps[propertyName] = null; }

        /// <summary>
        /// SetPass activates no shader pass in this stub and returns true for any pass index, while
        /// Unity sets up the pass for drawing and can return false when the pass cannot be used.
        /// </summary>
        public bool SetPass(int pass) { return true; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        internal Shader(string name) { this.name = name; }

        // Unity finds a shader built into the player; the stand-in makes one per name.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!byName.TryGetValue(name, out Shader s) || s == null) byName[name] = s = new Shader(name);
            return s;
        }

        public int maximumLOD { get; set; } = -1;
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static void SetGlobalVector(string propertyName, Vector4 vec) { globals[propertyName] = vec; }
        public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
        public static void SetGlobalTexture(string propertyName, Texture tex) { globals[propertyName] = tex; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36, BGRA32 = 37 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public Texture() { name = ""; }
    }

    public sealed class Texture2D : Texture, ICopyable
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        /// <summary>
        /// The mipmap argument is ignored in this stub: only the full-size level's pixels are
        /// stored, while Unity also builds a mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width; h = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        void ICopyable.AfterCopy() { pixels = (Color[])pixels.Clone(); }

        public TextureFormat format { get; private set; }
        public override int width { get { return w; } set { throw new NotSupportedException("Texture2D.width is read-only; use Resize."); } }
        public override int height { get { return h; } set { throw new NotSupportedException("Texture2D.height is read-only; use Resize."); } }

        int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp) return Math.Min(Math.Max(v, 0), size - 1);
            v %= size;
            return v < 0 ? v + size : v;
        }

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return new Color(0f, 0f, 0f, 0f);
            return pixels[Wrap(y, h) * w + Wrap(x, w)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            pixels[y * w + x] = color;
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * w + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, pixels, (y + j) * w + x, blockWidth);
        }

        void CheckBlock(int x, int y, int bw, int bh)
        {
            if (x < 0 || y < 0 || bw < 0 || bh < 0 || x + bw > w || y + bh > h)
                throw new ArgumentException("Texture rectangle is out of bounds (" + x + "," + y + "," + bw + "," + bh + ") in a " + w + "x" + h + " texture");
        }

        public Color32[] GetPixels32() { return pixels.Select(c => (Color32)c).ToArray(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = colors[i];
        }

        /// <summary>
        /// Every Apply overload is empty in this stub because GetPixel and GetPixels read the same
        /// array that SetPixel writes. In Unity, Apply uploads the changes to the GPU, and
        /// makeNoLongerReadable makes later pixel reads fail; nothing here becomes unreadable.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public bool Resize(int width, int height)
        {
            w = width; h = height;
            pixels = new Color[width * height];
            return true;
        }

        // A real 8-bit RGBA PNG of the pixels (rows stored top-down, as PNG wants).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = h - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        bool created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            w = width; h = height; this.depth = depth; this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }

        /// <summary>
        /// Create and Release only flip a flag in this stub, while Unity allocates and frees the
        /// render target's GPU memory.
        /// </summary>
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() { return created; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Blit, DrawMeshNow and DrawTexture draw nothing in this stub, while Unity renders with
        /// them. SetRenderTarget only assigns RenderTexture.active.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
    }

    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
        /// <summary>
        /// Every GL call here is a no-op, so no immediate-mode geometry, matrices or clears take
        /// effect, unlike Unity, which issues them to the GPU.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
    }

    public class TextAsset : Object
    {
        byte[] data = new byte[0];

        public TextAsset() { name = ""; }

        internal TextAsset(string name, string text) : this() { this.name = name; data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return (byte[])data.Clone(); } }
        public override string ToString() { return text; }
    }

    public sealed class Font : Object
    {
        public Font() { name = ""; }
        public Material material { get; set; }
    }

    public class GUIElement : Behaviour
    {
        internal virtual Rect ScreenRect { get { return new Rect(0f, 0f, 0f, 0f); } }
        public bool HitTest(Vector3 screenPosition) { return enabled && ScreenRect.Contains(new Vector2(screenPosition.x, screenPosition.y)); }
        /// <summary>
        /// The camera argument is ignored in this stub, and the test uses only the element's own
        /// screen rectangle, while Unity places the element in that camera's viewport.
        /// </summary>
        public bool HitTest(Vector3 screenPosition, Camera camera) { return HitTest(screenPosition); }
    }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        // pixelInset, moved by the transform's viewport position as Unity places GUI elements.
        internal override Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position;
                return new Rect(pixelInset.x + p.x * Screen.width, pixelInset.y + p.y * Screen.height, pixelInset.width, pixelInset.height);
            }
        }
    }

    // Static state of the rendering, audio and GUI stand-ins, for the host to clear between runs.
    internal static class MediaState
    {
        internal static void Reset()
        {
            Shader.globals.Clear();
            Shader.globalMaximumLOD = int.MaxValue;
            RenderTexture.active = null;
            AudioListener.volume = 1f;
            GUI.color = GUI.backgroundColor = GUI.contentColor = Color.white;
            GUI.enabled = true;
            GUI.depth = 0;
            GUI.matrix = Matrix4x4.identity;
            GUI.skin = null;
            TouchScreenKeyboard.current = null;
        }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Combine does nothing in this stub, while Unity merges the meshes under the given root
        /// into static batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }
}
