// Stand-in for the Unity engine (not Unity's code): Rigidbody, the colliders, Joint, PhysicMaterial, the
// plain physics step (Physics.Simulate) with collision and trigger messages, raycasts and the other queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16,
        FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Rigidbody : Component
    {
        Vector3 velocityField, angularVelocityField;
        float massField = 1f;
        [NonSerialized] Vector3 acceleration, velocityChange;
        [NonSerialized] bool sleeping;
        [NonSerialized] float slowTime;
        [NonSerialized] Vector3 restPosition;

        public Vector3 velocity { get { return velocityField; } set { velocityField = value; WakeUp(); } }
        public Vector3 angularVelocity { get { return angularVelocityField; } set { angularVelocityField = value; WakeUp(); } }
        public float mass { get { return massField; } set { massField = Mathf.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// interpolation and collisionDetectionMode are only stored. Integrate always moves the
        /// body in plain discrete steps, where Unity would smooth the drawn pose or sweep fast
        /// bodies so they do not pass through colliders.
        /// </summary>
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool detectCollisions { get; set; } = true;
        public float sleepVelocity { get; set; } = 0.14f;
        public float sleepAngularVelocity { get; set; } = 0.14f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / massField; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocityChange += force / massField; break;
                default: velocityChange += force; break;
            }
            WakeUp();
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }

        /// The force falls off linearly to nothing at the radius (no falloff with radius 0) and pushes away
        /// from the explosion point, lowered by upwardsModifier.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 pos = position;
            float dist = (pos - explosionPosition).magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * falloff, mode);
        }

        /// <summary>
        /// The transform moves at once and the velocity is left unchanged; Unity carries the move
        /// out during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; WakeUp(); }

        public void Sleep()
        {
            sleeping = true;
            velocityField = angularVelocityField = acceleration = velocityChange = Vector3.zero;
            if (gameObject != null) restPosition = transform.position;
        }

        public void WakeUp() { sleeping = false; slowTime = 0f; }

        public bool IsSleeping() { return sleeping; }

        /// <summary>
        /// Boxes and meshes are swept as their world bounds (see Sweep), so a turned box sweeps
        /// wider than it is; Unity sweeps each collider's real shape.
        /// </summary>
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity)
        {
            return Physics.Sweep(this, direction, distance, out hitInfo);
        }

        // ---- the step ----

        internal bool Dynamic { get { return !isKinematic; } }
        internal Vector3 CurrentVelocity { get { return velocityField; } }

        internal Vector3 FreezeLinear(Vector3 v)
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }

        Vector3 FreezeAngular(Vector3 w)
        {
            RigidbodyConstraints c = constraints;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            return w;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { acceleration = velocityChange = Vector3.zero; return; }
            // A sleeping body moved from outside (its transform set) wakes, as a body does when teleported.
            if (sleeping && (transform.position - restPosition).sqrMagnitude > 1e-10f) WakeUp();
            if (sleeping) return;
            Vector3 a = acceleration + (useGravity ? Physics.gravity : Vector3.zero);
            Vector3 v = (velocityField + velocityChange + a * dt) * Mathf.Clamp01(1f - drag * dt);
            velocityField = FreezeLinear(v);
            Vector3 w = FreezeAngular(angularVelocityField * Mathf.Clamp01(1f - angularDrag * dt));
            if (w.sqrMagnitude > 49f) w = w.normalized * 7f; // Unity's default maxAngularVelocity
            angularVelocityField = w;
            acceleration = velocityChange = Vector3.zero;
            Transform t = transform;
            if (velocityField.sqrMagnitude > 0f) t.position += velocityField * dt;
            if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
        }

        internal void Shift(Vector3 delta)
        {
            delta = FreezeLinear(delta);
            if (delta.sqrMagnitude > 0f) transform.position += delta;
            if (sleeping) restPosition = transform.position;
        }

        internal void ChangeVelocity(Vector3 dv)
        {
            dv = FreezeLinear(dv);
            if (sleeping && dv.sqrMagnitude < sleepVelocity * sleepVelocity) return;
            velocityField += dv;
            if (sleeping) WakeUp();
        }

        /// A body slower than sleepVelocity and sleepAngularVelocity for 0.4 s of simulated time sleeps.
        internal void UpdateSleep(float dt)
        {
            if (isKinematic || sleeping) return;
            if (velocityField.sqrMagnitude < sleepVelocity * sleepVelocity && angularVelocityField.sqrMagnitude < sleepAngularVelocity * sleepAngularVelocity)
            {
                slowTime += dt;
                if (slowTime >= 0.4f) Sleep();
            }
            else slowTime = 0f;
        }
    }

    public class Collider : Component
    {
        PhysicMaterial sharedMaterialField;
        [NonSerialized] PhysicMaterial instanceMaterial;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial
        {
            get { return sharedMaterialField; }
            set { sharedMaterialField = value; instanceMaterial = null; }
        }

        /// As Unity does: the first get swaps the shared material for a copy owned by this collider.
        public PhysicMaterial material
        {
            get
            {
                if (instanceMaterial == null || !ReferenceEquals(instanceMaterial, sharedMaterialField))
                {
                    instanceMaterial = new PhysicMaterial((sharedMaterialField == null ? "Default" : sharedMaterialField.name) + " (Instance)");
                    sharedMaterialField = instanceMaterial;
                }
                return instanceMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// The world-space axis-aligned box around the collider.
        public Bounds bounds { get { return GetShape().Bounds; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return !destroyed && enabled && gameObject.activeInHierarchy && RayTest(ray, distance, out hitInfo);
        }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.IsAsset; } }

        /// The collider's shape in the world: a sphere, or a box that is turned with the transform.
        internal virtual Physics.Shape GetShape() { return Physics.Shape.Box(transform.position, transform.rotation, Vector3.zero); }

        /// The nearest hit of the ray (unit direction) within maxDistance; a ray that starts inside misses.
        internal virtual bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            return Physics.RayShape(this, GetShape(), ray, maxDistance, out hit);
        }

        internal Mesh FilterMesh()
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            return mf != null ? mf.sharedMesh : null;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // As Unity's: a new box fits the bounds of the object's mesh.
        internal override void OnAdded()
        {
            Mesh mesh = FilterMesh();
            if (mesh == null) return;
            center = mesh.bounds.center;
            size = mesh.bounds.size;
        }

        internal override Physics.Shape GetShape() { return Physics.Shape.FromLocalBox(transform, center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void OnAdded()
        {
            Mesh mesh = FilterMesh();
            if (mesh == null) return;
            Vector3 e = mesh.bounds.extents;
            center = mesh.bounds.center;
            radius = Mathf.Max(e.x, Mathf.Max(e.y, e.z));
        }

        internal override Physics.Shape GetShape()
        {
            Vector3 s = transform.lossyScale;
            float scale = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return Physics.Shape.Sphere(transform.TransformPoint(center), radius * scale);
        }
    }

    /// Touches and overlaps as the box of its mesh bounds; rays hit the mesh's triangles (both faces) and
    /// give their texture coordinate.
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override void OnAdded() { sharedMesh = FilterMesh(); }

        internal override Physics.Shape GetShape()
        {
            Bounds b = sharedMesh != null ? sharedMesh.bounds : new Bounds();
            return Physics.Shape.FromLocalBox(transform, b.center, b.extents);
        }

        internal override bool RayTest(Ray ray, float maxDistance, out RaycastHit hit)
        {
            if (sharedMesh == null || sharedMesh.triangles.Length == 0) return base.RayTest(ray, maxDistance, out hit);
            hit = new RaycastHit();
            Vector3[] local = sharedMesh.vertices;
            int[] tris = sharedMesh.triangles;
            Vector2[] uv = sharedMesh.uv;
            var world = new Vector3[local.Length];
            for (int i = 0; i < local.Length; i++) world[i] = transform.TransformPoint(local[i]);
            Vector3 o = ray.origin, d = ray.direction;
            float best = maxDistance, tol = Physics.Tolerance(o);
            bool found = false;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = world[tris[i]], e1 = world[tris[i + 1]] - a, e2 = world[tris[i + 2]] - a;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-12f) continue;
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(d, q) / det;
                if (v < 0f || u + v > 1f) continue;
                float t = Vector3.Dot(e2, q) / det;
                if (t < tol || t > best) continue;
                Vector3 n = Vector3.Cross(e1, e2).normalized;
                if (Vector3.Dot(n, d) > 0f) n = -n;
                Vector2 tc = uv.Length == local.Length
                    ? uv[tris[i]] * (1f - u - v) + uv[tris[i + 1]] * u + uv[tris[i + 2]] * v
                    : Vector2.zero;
                hit = new RaycastHit(this, o + d * t, n, t, tc);
                best = t;
                found = true;
            }
            return found;
        }
    }

    /// Moves by Move; stands as an upright box of its radius and height, pushed out of the colliders it
    /// ends up in.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Physics.Shape GetShape()
        {
            // Unity's controller is a capsule. This box reaches the radius out on each side, so
            // its corners stick out further than the capsule's rounded ends.
            return Physics.Shape.FromLocalBox(transform, center, new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius));
        }

        public CollisionFlags Move(Vector3 motion)
        {
            // The full motion is applied before any overlap is checked. A move longer than a
            // collider's thickness can therefore pass straight through it, and there is no slope
            // limit or step offset. Unity sweeps the capsule and stops or slides where it hits.
            transform.position += motion;
            CollisionFlags flags = CollisionFlags.None;
            foreach (Collider other in Physics.Live(Physics.AllLayers))
            {
                if (other == this || other.isTrigger) continue;
                if (!Physics.Contact(GetShape(), other.GetShape(), out Vector3 n, out float depth, out Vector3 _)) continue;
                if (depth > 0f) transform.position += n * depth;
                flags |= n.y > 0.7f ? CollisionFlags.Below : n.y < -0.7f ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            return flags;
        }
    }

    /// Held only: a joint does not bind its bodies in the stand-in.
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
    }

    /// <summary>
    /// Only a name is held: there is no friction or bounciness, and the step's collision response
    /// never reads a material. Unity combines both values from the two colliders' materials.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { name = ""; }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public struct RaycastHit
    {
        Vector3 m_Point, m_Normal;
        float m_Distance;
        Vector2 m_UV;
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance, Vector2 uv)
        {
            m_Collider = collider; m_Point = point; m_Normal = normal; m_Distance = distance; m_UV = uv;
        }

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }

        public Transform transform
        {
            get
            {
                Rigidbody rb = rigidbody;
                return rb != null ? rb.transform : m_Collider != null ? m_Collider.transform : null;
            }
        }

        /// The texture coordinate where a MeshCollider was hit; zero for other colliders, as in Unity.
        public Vector2 textureCoord { get { return m_UV; } }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point, m_Normal;
        internal Collider m_This, m_Other;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_This; } }
        public Collider otherCollider { get { return m_Other; } }
    }

    public class Collision
    {
        internal Vector3 m_RelativeVelocity, m_Impact;
        internal Rigidbody m_Rigidbody;
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts;

        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
        public Rigidbody rigidbody { get { return m_Rigidbody; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
        public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public Vector3 impactForceSum { get { return m_Impact; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        /// <summary>
        /// Only stored; the step resolves each pair once and never reads this value, whereas
        /// Unity's solver runs this many iterations.
        /// </summary>
        public static int solverIterationCount { get; set; } = 6;

        /// Colliders closer than this touch: the pair stays in contact while a resting body settles.
        const float Skin = 0.01f;

        // ---- queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit _, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit _, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Live(layerMask))
                if (c.RayTest(ray, distance, out RaycastHit h)) { hitInfo = h; distance = h.distance; found = true; }
            return found;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live(layerMask))
                if (c.RayTest(ray, distance, out RaycastHit h)) hits.Add(h);
            // Hits come sorted nearest first. Unity's RaycastAll makes no promise about order, so
            // code tested against this can come to rely on an order Unity does not give.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Ray(origin, direction), distance, layerMask);
        }

        /// Sweeps a sphere; colliders it overlaps at the start are not hit. Against boxes the sphere counts
        /// as a box of its radius (a little wide at the edges).
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(Shape.Sphere(origin, radius), direction, distance, layerMask, null, true, out hitInfo);
        }

        /// As Unity's: the colliders whose bounds reach into the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Live(layerMask).Where(c =>
            {
                Bounds b = c.bounds;
                return (Vector3.Min(Vector3.Max(position, b.min), b.max) - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        internal static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (Object o in Player.LiveObjects(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }

        internal static float Tolerance(Vector3 o)
        {
            return 1e-5f * (1f + Mathf.Max(Mathf.Abs(o.x), Mathf.Max(Mathf.Abs(o.y), Mathf.Abs(o.z))));
        }

        /// The body's colliders swept along the direction: spheres as spheres, the others as their world bounds.
        internal static bool Sweep(Rigidbody body, Vector3 direction, float distance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            var own = Live(AllLayers).Where(c => c.attachedRigidbody == body).ToList();
            foreach (Collider c in own)
            {
                Shape s = c.GetShape();
                if (!s.sphere) s = Shape.Box(s.Bounds.center, Quaternion.identity, s.Bounds.extents);
                if (Cast(s, direction, distance, DefaultRaycastLayers, own, false, out RaycastHit h))
                {
                    hitInfo = h; distance = h.distance; found = true;
                }
            }
            return found;
        }

        static bool Cast(Shape moving, Vector3 direction, float distance, int layerMask, List<Collider> skip, bool withTriggers, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return false;
            bool found = false;
            foreach (Collider c in Live(layerMask))
            {
                if ((!withTriggers && c.isTrigger) || (skip != null && skip.Contains(c))) continue;
                if (CastAgainst(moving, d, c.GetShape(), out float t, out Vector3 point, out Vector3 normal) && t <= distance)
                {
                    hitInfo = new RaycastHit(c, point, normal, t, Vector2.zero);
                    distance = t;
                    found = true;
                }
            }
            return found;
        }

        static bool CastAgainst(Shape m, Vector3 d, Shape target, out float t, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            Vector3 o = m.center;
            if (m.sphere && target.sphere)
            {
                if (!RaySphere(o, d, target.center, target.radius + m.radius, out t, out normal)) return false;
                point = target.center + normal * target.radius;
                return true;
            }
            // A box (the moving box's half size, or the sphere's radius) added to the target box.
            Shape box = m.sphere ? target : Shape.Box(target.Bounds.center, Quaternion.identity, target.Bounds.extents);
            Vector3 grow = m.sphere ? Vector3.one * m.radius : m.half;
            Quaternion inv = Quaternion.Inverse(box.rotation);
            Vector3 lo = inv * (o - box.center), ld = inv * d;
            if (!RayBox(lo, ld, box.half + grow, Tolerance(lo), out t, out Vector3 ln)) return false;
            Vector3 at = lo + ld * t;
            point = box.center + box.rotation * Vector3.Min(Vector3.Max(at, -box.half), box.half);
            normal = box.rotation * ln;
            return true;
        }

        internal static bool RayShape(Collider c, Shape s, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = ray.origin, d = ray.direction;
            if (d.sqrMagnitude == 0f) return false;
            float t;
            Vector3 n;
            if (s.sphere)
            {
                if (!RaySphere(o, d, s.center, s.radius, out t, out n)) return false;
            }
            else
            {
                Quaternion inv = Quaternion.Inverse(s.rotation);
                Vector3 lo = inv * (o - s.center);
                if (!RayBox(lo, inv * d, s.half, Tolerance(lo), out t, out Vector3 ln)) return false;
                n = s.rotation * ln;
            }
            if (t > maxDistance) return false;
            hit = new RaycastHit(c, o + d * t, n, t, Vector2.zero);
            return true;
        }

        /// Slab test of a ray against the box [-half, half]: false when it misses or starts inside (or on) it.
        static bool RayBox(Vector3 o, Vector3 d, Vector3 half, float tol, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (Mathf.Abs(o[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (Mathf.Min(t1, t2) > tmin) { tmin = Mathf.Min(t1, t2); axis = i; }
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < tol) return false;
            t = tmin;
            normal[axis] = d[axis] > 0f ? -1f : 1f;
            return true;
        }

        static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            if (t < Tolerance(o)) return false;
            normal = r > 0f ? (o + d * t - c) / r : -d;
            return true;
        }

        // ---- shapes and contacts ----

        internal struct Shape
        {
            public bool sphere;
            public Vector3 center, half;
            public Quaternion rotation;
            public float radius;

            public static Shape Sphere(Vector3 c, float r) { return new Shape { sphere = true, center = c, radius = r, rotation = Quaternion.identity }; }

            public static Shape Box(Vector3 c, Quaternion rot, Vector3 half) { return new Shape { center = c, rotation = rot, half = half }; }

            public static Shape FromLocalBox(Transform t, Vector3 localCenter, Vector3 localHalf)
            {
                Vector3 s = t.lossyScale;
                Vector3 half = new Vector3(Mathf.Abs(localHalf.x * s.x), Mathf.Abs(localHalf.y * s.y), Mathf.Abs(localHalf.z * s.z));
                return Box(t.TransformPoint(localCenter), t.rotation, half);
            }

            public Bounds Bounds
            {
                get
                {
                    if (sphere) return new Bounds(center, Vector3.one * (2f * radius));
                    Vector3 x = rotation * Vector3.right, y = rotation * Vector3.up, z = rotation * Vector3.forward;
                    Vector3 e = new Vector3(
                        Mathf.Abs(x.x) * half.x + Mathf.Abs(y.x) * half.y + Mathf.Abs(z.x) * half.z,
                        Mathf.Abs(x.y) * half.x + Mathf.Abs(y.y) * half.y + Mathf.Abs(z.y) * half.z,
                        Mathf.Abs(x.z) * half.x + Mathf.Abs(y.z) * half.y + Mathf.Abs(z.z) * half.z);
                    return new Bounds(center, e * 2f);
                }
            }
        }

        /// Whether a touches b (within Skin). normal points from b to a; depth is how far they overlap
        /// (negative while they only touch); point lies on b's surface. Spheres against spheres and turned
        /// boxes are exact; two boxes are compared by their world bounds.
        internal static bool Contact(Shape a, Shape b, out Vector3 normal, out float depth, out Vector3 point)
        {
            if (a.sphere && b.sphere)
            {
                Vector3 diff = a.center - b.center;
                float dist = diff.magnitude;
                normal = dist > 1e-6f ? diff / dist : Vector3.up;
                depth = a.radius + b.radius - dist;
                point = b.center + normal * b.radius;
                return depth > -Skin;
            }
            if (a.sphere) return SphereBox(a, b, out normal, out depth, out point);
            if (b.sphere)
            {
                bool touch = SphereBox(b, a, out normal, out depth, out point);
                point -= normal * depth;
                normal = -normal;
                return touch;
            }
            Bounds ba = a.Bounds, bb = b.Bounds;
            Vector3 lo = Vector3.Max(ba.min, bb.min), hi = Vector3.Min(ba.max, bb.max);
            normal = Vector3.zero;
            depth = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float overlap = hi[i] - lo[i];
                if (overlap <= -Skin) { point = Vector3.zero; return false; }
                if (overlap < depth) { depth = overlap; axis = i; }
            }
            normal[axis] = ba.center[axis] >= bb.center[axis] ? 1f : -1f;
            point = (lo + hi) * 0.5f;
            point[axis] = normal[axis] > 0f ? bb.max[axis] : bb.min[axis];
            return true;
        }

        static bool SphereBox(Shape s, Shape box, out Vector3 normal, out float depth, out Vector3 point)
        {
            Quaternion inv = Quaternion.Inverse(box.rotation);
            Vector3 local = inv * (s.center - box.center);
            Vector3 closest = Vector3.Min(Vector3.Max(local, -box.half), box.half);
            Vector3 diff = local - closest;
            float dist = diff.magnitude;
            Vector3 ln;
            if (dist > 1e-6f)
            {
                ln = diff / dist;
                depth = s.radius - dist;
            }
            else
            {
                // The centre is inside the box: out through the nearest face.
                int axis = 0;
                float least = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float room = box.half[i] - Mathf.Abs(local[i]);
                    if (room < least) { least = room; axis = i; }
                }
                ln = Vector3.zero;
                ln[axis] = local[axis] >= 0f ? 1f : -1f;
                closest[axis] = box.half[axis] * ln[axis];
                depth = s.radius + least;
            }
            normal = box.rotation * ln;
            point = box.center + box.rotation * closest;
            return depth > -Skin;
        }

        // ---- the step ----

        sealed class Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;
            public bool trigger;
            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }

            public bool Equals(Pair o)
            {
                return o != null && ((ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a)));
            }

            public override bool Equals(object o) { return Equals(o as Pair); }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
            }
        }

        struct Message
        {
            public string name;
            public Collider a, b;
            public object forA, forB;
        }

        /// The pairs that touched at the end of the last step.
        static HashSet<Pair> touching = new HashSet<Pair>();

        static Vector3 VelocityOf(Rigidbody rb) { return rb != null ? rb.CurrentVelocity : Vector3.zero; }

        static float InverseMass(Rigidbody rb) { return rb != null && rb.Dynamic ? 1f / rb.mass : 0f; }

        static bool IsAwake(Rigidbody rb) { return rb != null && rb.Dynamic && !rb.IsSleeping(); }

        /// Moves the bodies, then finds the touching collider pairs: the bodies stop moving into what
        /// they touch, and both sides get OnCollision*/OnTrigger* for pairs that began, go on or ended
        /// touching. Only pairs with a Rigidbody on a side get messages; a collision (not a trigger) needs
        /// a non-kinematic one.
        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            var bodies = Player.LiveObjects(typeof(Rigidbody)).Cast<Rigidbody>().ToList();
            foreach (Rigidbody rb in bodies) rb.Integrate(dt);

            var colliders = Live(AllLayers).ToList();
            var owner = colliders.Select(c => c.attachedRigidbody).ToList();
            var shapes = colliders.Select(c => c.GetShape()).ToArray();
            var bounds = shapes.Select(s => s.Bounds).ToArray();
            var now = new HashSet<Pair>();
            var messages = new List<Message>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody ri = owner[i];
                if (ri == null || !ri.detectCollisions) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Rigidbody rj = owner[j];
                    if (i == j || ReferenceEquals(ri, rj) || (rj != null && (j < i || !rj.detectCollisions))) continue;
                    Collider a = colliders[i], b = colliders[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !ri.Dynamic && (rj == null || !rj.Dynamic)) continue;
                    Bounds reach = bounds[i];
                    reach.extents += Vector3.one * Skin;
                    if (!reach.Intersects(bounds[j])) continue;
                    if (!Contact(shapes[i], shapes[j], out Vector3 n, out float depth, out Vector3 point)) continue;

                    var pair = new Pair(a, b) { trigger = trigger };
                    now.Add(pair);
                    bool began = !touching.Contains(pair);
                    if (!began && !IsAwake(ri) && !IsAwake(rj)) continue; // sleeping bodies send no Stay
                    string phase = began ? "Enter" : "Stay";
                    if (trigger)
                    {
                        messages.Add(new Message { name = "OnTrigger" + phase, a = a, b = b, forA = b, forB = a });
                        continue;
                    }
                    Vector3 rel = VelocityOf(rj) - VelocityOf(ri);
                    // Each collision reports one contact point; Unity can report several points
                    // for one pair.
                    messages.Add(new Message
                    {
                        name = "OnCollision" + phase, a = a, b = b,
                        forA = MakeCollision(a, ri, b, rj, rel, new[] { Point(point, n, a, b) }),
                        forB = MakeCollision(b, rj, a, ri, -rel, new[] { Point(point, -n, b, a) })
                    });
                    Respond(ri, rj, n, depth);
                    shapes[i] = a.GetShape(); bounds[i] = shapes[i].Bounds;
                    shapes[j] = b.GetShape(); bounds[j] = shapes[j].Bounds;
                }
            }

            foreach (Pair p in touching)
            {
                if (now.Contains(p)) continue;
                Rigidbody ra = p.a.destroyed ? null : p.a.attachedRigidbody, rb = p.b.destroyed ? null : p.b.attachedRigidbody;
                if (ra != null) ra.WakeUp();
                if (rb != null) rb.WakeUp();
                if (!p.a.Live || !p.b.Live) continue; // a destroyed or switched-off side ends the pair silently
                if (p.trigger)
                    messages.Add(new Message { name = "OnTriggerExit", a = p.a, b = p.b, forA = p.b, forB = p.a });
                else
                {
                    Vector3 rel = VelocityOf(rb) - VelocityOf(ra);
                    messages.Add(new Message
                    {
                        name = "OnCollisionExit", a = p.a, b = p.b,
                        forA = MakeCollision(p.a, ra, p.b, rb, rel, new ContactPoint[0]),
                        forB = MakeCollision(p.b, rb, p.a, ra, -rel, new ContactPoint[0])
                    });
                }
            }
            touching = now;

            foreach (Rigidbody rb in bodies) if (!rb.destroyed) rb.UpdateSleep(dt);

            foreach (Message m in messages)
            {
                Send(m.a, m.name, m.forA);
                Send(m.b, m.name, m.forB);
            }
        }

        static ContactPoint Point(Vector3 point, Vector3 normal, Collider self, Collider other)
        {
            return new ContactPoint { m_Point = point, m_Normal = normal, m_This = self, m_Other = other };
        }

        static Collision MakeCollision(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, Vector3 relativeVelocity, ContactPoint[] contacts)
        {
            // impactForceSum: the relative velocity times the mass of the other body, or of this one when
            // the other side has no Rigidbody.
            float mass = otherBody != null ? otherBody.mass : selfBody != null ? selfBody.mass : 0f;
            return new Collision
            {
                m_RelativeVelocity = relativeVelocity, m_Impact = relativeVelocity * mass,
                m_Rigidbody = otherBody, m_Collider = other, m_Contacts = contacts
            };
        }

        /// Plain response: the bodies are pushed apart out of the overlap and stop moving into each
        /// other along the normal (no bounce), in the ratio of their masses.
        static void Respond(Rigidbody ra, Rigidbody rb, Vector3 n, float depth)
        {
            float ia = InverseMass(ra), ib = InverseMass(rb), sum = ia + ib;
            if (sum <= 0f) return;
            if (depth > 0f)
            {
                if (ia > 0f) ra.Shift(n * (depth * ia / sum));
                if (ib > 0f) rb.Shift(-n * (depth * ib / sum));
            }
            float closing = Vector3.Dot(VelocityOf(ra) - VelocityOf(rb), n);
            if (closing >= 0f) return;
            float j = -closing / sum;
            if (ia > 0f) ra.ChangeVelocity(n * (j * ia));
            if (ib > 0f) rb.ChangeVelocity(-n * (j * ib));
        }

        static void Send(Collider c, string name, object arg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            if (go != null && !go.destroyed && go.activeInHierarchy) go.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.destroyed ? null : c.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
                rb.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
