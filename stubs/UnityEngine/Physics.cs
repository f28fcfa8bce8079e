// Stand-in for Unity's physics: Collider, BoxCollider, CharacterController, Physics (plain engine replacement for this project).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A box in the world, solid or a trigger. Only enabled colliders on active live objects count.
    /// </summary>
    public abstract class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public bool isTrigger;

        protected Collider()
        {
            Physics.HookFrame();
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>The world-space box around the collider.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 center = LocalCenter;
                Vector3 extents = LocalSize * 0.5f;
                Vector3 first = transform.TransformPoint(center - extents);
                Vector3 min = first;
                Vector3 max = first;
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3(
                        (i & 1) == 0 ? -extents.x : extents.x,
                        (i & 2) == 0 ? -extents.y : extents.y,
                        (i & 4) == 0 ? -extents.z : extents.z);
                    Vector3 point = transform.TransformPoint(center + corner);
                    min = Vector3.Min(min, point);
                    max = Vector3.Max(max, point);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        internal bool IsActive => m_Enabled && !_destroyed && gameObject.activeInHierarchy;

        /// <summary>Whether the two belong to one object or one is inside the other's hierarchy.</summary>
        internal bool SameBody(Collider other)
        {
            return transform.IsChildOf(other.transform) || other.transform.IsChildOf(transform);
        }
    }

    /// <summary>
    /// A box collider: center and size in the object's local space.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    /// <summary>
    /// Moves its object by Move, stopping at solid colliders axis by axis (x, then y, then z), and
    /// tells triggers it starts to overlap. Its box is 2 radius wide and deep and height tall.
    /// isGrounded is true after a move blocked from below (or resting on a floor).
    /// </summary>
    public class CharacterController : Collider
    {
        private const float ContactOffset = 0.001f;

        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        [NonSerialized]
        private bool m_IsGrounded;

        public bool isGrounded => m_IsGrounded;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);

        public void Move(Vector3 motion)
        {
            if (!IsActive)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return;
            }

            List<Collider> solids = new List<Collider>();
            foreach (Collider other in Physics.ActiveColliders())
            {
                if (!other.isTrigger && !SameBody(other))
                {
                    solids.Add(other);
                }
            }

            Vector3 start = transform.position;
            Bounds box = bounds;
            Vector3 moved = Vector3.zero;
            bool grounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float delta = motion[axis];
                float allowed = delta;
                foreach (Collider solid in solids)
                {
                    Bounds other = solid.bounds;
                    if (!OverlapsOnOtherAxes(box, other, axis))
                    {
                        continue;
                    }
                    float gapAhead = other.min[axis] - box.max[axis];
                    float gapBehind = box.min[axis] - other.max[axis];
                    if (delta > 0f && gapAhead >= -ContactOffset && gapAhead < allowed)
                    {
                        allowed = Mathf.Max(gapAhead, 0f);
                    }
                    else if (delta < 0f && gapBehind >= -ContactOffset && -gapBehind > allowed)
                    {
                        allowed = -Mathf.Max(gapBehind, 0f);
                    }
                    if (axis == 1 && delta <= 0f && gapBehind >= -ContactOffset && gapBehind <= ContactOffset)
                    {
                        grounded = true;
                    }
                }
                grounded |= axis == 1 && delta < 0f && allowed != delta;
                moved[axis] = allowed;
                box.center += AxisVector(axis, allowed);
            }

            transform.position = start + moved;
            m_IsGrounded = grounded;
            Physics.UpdateTriggers(this);
        }

        private static bool OverlapsOnOtherAxes(Bounds a, Bounds b, int axis)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != axis && (a.min[i] >= b.max[i] || a.max[i] <= b.min[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static Vector3 AxisVector(int axis, float value)
        {
            Vector3 v = Vector3.zero;
            v[axis] = value;
            return v;
        }
    }

    /// <summary>
    /// Overlap queries by bounds and layer mask, and trigger messages: OnTriggerEnter(Collider) goes
    /// to both objects when a collider starts to overlap a trigger, checked after every
    /// CharacterController.Move and at the start of every frame for everything else that moved.
    /// </summary>
    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> s_TriggerPairs = new HashSet<(Collider, Collider)>();
        private static bool s_Hooked;

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Query(layerMask))
            {
                if ((collider.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Vector3 extents = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = orientation * new Vector3(
                    (i & 1) == 0 ? -halfExtents.x : halfExtents.x,
                    (i & 2) == 0 ? -halfExtents.y : halfExtents.y,
                    (i & 4) == 0 ? -halfExtents.z : halfExtents.z);
                extents = Vector3.Max(extents, new Vector3(Mathf.Abs(corner.x), Mathf.Abs(corner.y), Mathf.Abs(corner.z)));
            }
            Bounds box = new Bounds(center, extents * 2f);
            List<Collider> found = new List<Collider>();
            foreach (Collider collider in Query(layerMask))
            {
                if (collider.bounds.Intersects(box))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                }
            }
            return colliders;
        }

        private static IEnumerable<Collider> Query(int layerMask)
        {
            foreach (Collider collider in ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    yield return collider;
                }
            }
        }

        /// <summary>
        /// Checks triggers at the start of every frame, from the first collider made on.
        /// </summary>
        internal static void HookFrame()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineHost.EarlyUpdate += () => UpdateTriggers(null);
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter for every new overlap of a trigger with another collider (only those
        /// of mover when given) and forgets overlaps that ended.
        /// </summary>
        internal static void UpdateTriggers(Collider mover)
        {
            s_TriggerPairs.RemoveWhere(pair => !pair.Item1.IsActive || !pair.Item2.IsActive || !pair.Item1.bounds.Intersects(pair.Item2.bounds));

            List<Collider> colliders = ActiveColliders();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    if (other == trigger || trigger.SameBody(other) || (mover != null && mover != trigger && mover != other))
                    {
                        continue;
                    }
                    // A pair of triggers is one pair, whichever is listed first.
                    (Collider, Collider) pair = other.isTrigger && other.GetHashCode() < trigger.GetHashCode() ? (other, trigger) : (trigger, other);
                    if (!s_TriggerPairs.Contains(pair) && trigger.bounds.Intersects(other.bounds))
                    {
                        s_TriggerPairs.Add(pair);
                        entered.Add(pair);
                    }
                }
            }
            foreach ((Collider first, Collider second) in entered)
            {
                if (first.IsActive && second.IsActive)
                {
                    first.gameObject.SendMessage("OnTriggerEnter", second, SendMessageOptions.DontRequireReceiver);
                }
                if (first.IsActive && second.IsActive)
                {
                    second.gameObject.SendMessage("OnTriggerEnter", first, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
