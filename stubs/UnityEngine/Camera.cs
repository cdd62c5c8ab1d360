// Stand-in for the Unity engine (not Unity's code): Camera with its screen, viewport and world conversions for
// perspective and orthographic projection, and GeometryUtility's frustum tests. Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2 }

    /// Looks along its transform's forward (+z); screen pixels count from the bottom left; the z of a
    /// screen or viewport point is the distance along the view direction. The transform's scale is ignored.
    public class Camera : Behaviour
    {
        float aspectField;
        bool aspectSet;
        float[] layerCullDistancesField = new float[32];

        /// The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Object o in Player.LiveObjects(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (cam.enabled && cam.gameObject.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        /// The camera whose render messages are being sent; null outside them.
        public static Camera current { get; internal set; }

        /// The enabled cameras on active objects, by depth.
        public static Camera[] allCameras
        {
            get { return Player.LiveObjects(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
        }

        public float fieldOfView { get; set; } = 60f;
        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

        public float[] layerCullDistances
        {
            get { return (float[])layerCullDistancesField.Clone(); }
            set
            {
                var d = new float[32];
                if (value != null) System.Array.Copy(value, d, System.Math.Min(32, value.Length));
                layerCullDistancesField = d;
            }
        }

        /// Width over height of the pixel rect, unless set.
        public float aspect
        {
            get
            {
                if (aspectSet) return aspectField;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { aspectField = value; aspectSet = true; }
        }

        public void ResetAspect() { aspectSet = false; }

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// The normalized rect in pixels of the screen (or of the target texture).
        public Rect pixelRect
        {
            get
            {
                float w = TargetWidth, h = TargetHeight;
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.xMin) * w, x1 = Mathf.Clamp01(r.xMax) * w;
                float y0 = Mathf.Clamp01(r.yMin) * h, y1 = Mathf.Clamp01(r.yMax) * h;
                return new Rect(x0, y0, x1 - x0, y1 - y0);
            }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                if (w > 0f && h > 0f) rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(pixelRect.height); } }

        /// Draws nothing; sends the camera's scripts their render messages, as Unity's does.
        public void Render() { Player.RenderMessages(this); }

        public void DoClear() { }

        // ---- matrices (OpenGL convention, as Unity's: camera space looks down -z) ----

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float a = aspect;
                return orthographic
                    ? Matrix4x4.Ortho(-orthographicSize * a, orthographicSize * a, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                    : Matrix4x4.Perspective(fieldOfView, a, nearClipPlane, farClipPlane);
            }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
                m.m20 = -m.m20; m.m21 = -m.m21; m.m22 = -m.m22; m.m23 = -m.m23;
                return m;
            }
        }

        // ---- conversions ----

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float d = local.z, a = aspect;
            float halfW, halfH;
            if (orthographic) { halfH = orthographicSize; halfW = halfH * a; }
            else { halfH = d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); halfW = halfH * a; }
            return new Vector3((local.x / halfW + 1f) * 0.5f, (local.y / halfH + 1f) * 0.5f, d);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float d = position.z, a = aspect;
            float halfW, halfH;
            if (orthographic) { halfH = orthographicSize; halfW = halfH * a; }
            else { halfH = d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); halfW = halfH * a; }
            var local = new Vector3((2f * position.x - 1f) * halfW, (2f * position.y - 1f) * halfH, d);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// From the near plane: along forward for an orthographic camera, away from the camera otherwise.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public static class GeometryUtility
    {
        /// Left, right, bottom, top, near, far, their normals pointing inward.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            return CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
        }

        public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
        {
            Matrix4x4 m = worldToProjectionMatrix;
            var planes = new Plane[6];
            for (int i = 0; i < 6; i++)
            {
                int row = i / 2;
                float sign = i % 2 == 0 ? 1f : -1f;
                var n = new Vector3(m[3, 0] + sign * m[row, 0], m[3, 1] + sign * m[row, 1], m[3, 2] + sign * m[row, 2]);
                float d = m[3, 3] + sign * m[row, 3];
                float len = n.magnitude;
                planes[i] = len > 0f ? new Plane(n / len, d / len) : new Plane(Vector3.up, 0f);
            }
            return planes;
        }

        /// True when the box is inside or crosses every plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal;
                float reach = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
                if (Vector3.Dot(n, c) + p.distance + reach < 0f) return false;
            }
            return true;
        }
    }
}
