// Stand-in for the Unity engine (not Unity itself): plain physics. Every collider is the
// axis-aligned box around its shape; Host.cs sends the trigger messages each frame.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        internal bool Live => enabled && !destroyed && !gameObject.destroyed && !gameObject.isPrefab && gameObject.activeInHierarchy;

        // World axis-aligned box: the local box's eight corners through the transform.
        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 h = LocalSize / 2, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = LocalCenter + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                Vector3 w = transform.TransformPoint(corner);
                min = Vector3.Min(min, w);
                max = Vector3.Max(max, w);
            }
            return (min, max);
        }

        internal bool BelongsTo(GameObject root)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject == root) return true;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        /// <summary>
        /// Every mesh collider here is the unit cube around its object's origin, whatever mesh the
        /// object has. Unity's mesh collider follows the mesh.
        /// </summary>
        internal override Vector3 LocalCenter => Vector3.zero;
        internal override Vector3 LocalSize => Vector3.one;
    }

    public class CharacterController : Collider
    {
        Vector3? body;
        public bool isGrounded { get; private set; }
        internal override Vector3 LocalCenter => Vector3.zero;
        internal override Vector3 LocalSize => new Vector3(1, 2, 1);

        // While the controller stays on, it moves from where it last left the body, so a direct
        // move of the transform is undone by the next Move; turning it off and on takes up the
        // transform's position.
        public new bool enabled { get => base.enabled; set { base.enabled = value; body = null; } }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            // Only the fall is checked, so the sideways step passes through walls and other
            // colliders. Unity's Move slides along them instead, and it also returns
            // CollisionFlags, which this Move does not.
            transform.position = (body ?? transform.position) + new Vector3(motion.x, 0, motion.z);
            isGrounded = Physics.Fall(gameObject, Box(), motion.y);
            body = transform.position;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool freezeRotation;

        // A force acts over one 0.02 s physics step.
        public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;

        internal void Step(float dt)
        {
            velocity += Physics.gravity * dt;
            // The body passes sideways through colliders as well. Only its vertical move is
            // stopped, by Fall, and a landing zeroes the whole velocity, sideways part included,
            // unlike Unity's collision response.
            transform.position += new Vector3(velocity.x, 0, velocity.z) * dt;
            Collider body = gameObject.GetComponents<Collider>().FirstOrDefault(c => c.Live && !c.isTrigger);
            var box = body != null ? body.Box() : (transform.position, transform.position);
            if (Physics.Fall(gameObject, box, velocity.y * dt)) velocity = Vector3.zero;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Moves the body down by -dy (or up by dy) and stops a fall on the highest top of a solid
        // collider under it; says whether it stands on one.
        internal static bool Fall(GameObject body, (Vector3 min, Vector3 max) box, float dy)
        {
            float bottom = box.min.y, stop = float.NegativeInfinity;
            if (dy <= 0)
            {
                foreach (Collider c in Host.Colliders().Where(c => !c.isTrigger && !c.BelongsTo(body)))
                {
                    var (min, max) = c.Box();
                    bool under = min.x < box.max.x && max.x > box.min.x && min.z < box.max.z && max.z > box.min.z;
                    if (under && max.y <= bottom + 1e-3f && max.y >= bottom + dy && max.y > stop) stop = max.y;
                }
            }
            bool landed = !float.IsNegativeInfinity(stop);
            body.transform.position += new Vector3(0, landed ? stop - bottom : dy, 0);
            return landed;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Host.Colliders())
            {
                var (min, max) = c.Box();
                float near = 0, far = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near > 0 && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c, point = origin + d * near, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
