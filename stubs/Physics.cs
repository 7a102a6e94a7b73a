// Stand-in for Unity's physics, just enough for the race: rigidbodies fall under gravity and rest
// on the top of solid colliders' boxes (axis-aligned, rotation ignored), with OnCollisionEnter/
// Stay/Exit for what they rest on and OnTriggerEnter/Stay/Exit for trigger boxes they overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size { get { return extents * 2f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public void Encapsulate(Bounds b)
        {
            Vector3 lo = new Vector3(Math.Min(min.x, b.min.x), Math.Min(min.y, b.min.y), Math.Min(min.z, b.min.z));
            Vector3 hi = new Vector3(Math.Max(max.x, b.max.x), Math.Max(max.y, b.max.y), Math.Max(max.z, b.max.z));
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }

        public bool Intersects(Bounds b)
        {
            return min.x < b.max.x && max.x > b.min.x && min.y < b.max.y && max.y > b.min.y && min.z < b.max.z && max.z > b.min.z;
        }
    }

    public class Rigidbody : Component
    {
        internal List<Collider> mContacts = new List<Collider>();
        internal List<Collider> mTriggers = new List<Collider>();

        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void MovePosition(Vector3 p) { transform.position = p; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
                case ForceMode.Impulse:
                    velocity += force / mass;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                default:
                    velocity += force / mass * Time.fixedDeltaTime;
                    break;
            }
        }

        internal override void OnCloned()
        {
            mContacts = new List<Collider>();
            mTriggers = new List<Collider>();
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.mParent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (!(rb is null))
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        // World box: position + center, extents scaled by the lossy scale; rotation ignored.
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds(transform.position + Vector3.Scale(LocalCenter, s), Vector3.Scale(LocalExtents * 2f, s));
            }
        }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalExtents { get { return Vector3.zero; } }
        internal bool Live { get { return enabled && !mDestroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, height / 2f); } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        private const float Gravity = 9.81f;
        private const float Tolerance = 0.05f;

        internal static List<Rigidbody> sBodies = new List<Rigidbody>();
        internal static List<Collider> sColliders = new List<Collider>();

        internal static void Prune()
        {
            sBodies.RemoveAll(b => b.mDestroyed);
            sColliders.RemoveAll(c => c.mDestroyed);
        }

        // One fixed step: move the bodies, then send the collision and trigger messages.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Action> messages = new List<Action>();
            List<Collider> live = sColliders.FindAll(c => c.Live);
            foreach (Rigidbody rb in sBodies.ToArray())
            {
                if (rb.mDestroyed || !rb.gameObject.activeInHierarchy)
                {
                    rb.mContacts.Clear();
                    rb.mTriggers.Clear();
                    continue;
                }
                List<Collider> contacts = new List<Collider>();
                bool frozen = (rb.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition;
                if (!rb.isKinematic && !frozen)
                {
                    Move(rb, live, dt, contacts);
                }
                foreach (Collider c in contacts)
                {
                    Collision info = new Collision { collider = c };
                    string message = rb.mContacts.Contains(c) ? "OnCollisionStay" : "OnCollisionEnter";
                    messages.Add(() => Engine.Send(rb.gameObject, message, info));
                }
                foreach (Collider c in rb.mContacts)
                {
                    if (!contacts.Contains(c) && !c.mDestroyed)
                    {
                        Collision info = new Collision { collider = c };
                        messages.Add(() => Engine.Send(rb.gameObject, "OnCollisionExit", info));
                    }
                }
                rb.mContacts = contacts;
                Bounds box = BodyBox(rb);
                List<Collider> triggers = live.FindAll(c => c.isTrigger && !ReferenceEquals(c.attachedRigidbody, rb) && c.bounds.Intersects(box));
                foreach (Collider c in triggers)
                {
                    string message = rb.mTriggers.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter";
                    messages.Add(() => Engine.Send(rb.gameObject, message, c));
                }
                foreach (Collider c in rb.mTriggers)
                {
                    if (!triggers.Contains(c) && !c.mDestroyed)
                    {
                        messages.Add(() => Engine.Send(rb.gameObject, "OnTriggerExit", c));
                    }
                }
                rb.mTriggers = triggers;
            }
            foreach (Action send in messages)
            {
                send();
            }
        }

        // Falls unless resting; lands on (and stays on) the top of the highest solid box under it.
        private static void Move(Rigidbody rb, List<Collider> live, float dt, List<Collider> contacts)
        {
            Vector3 v = rb.velocity;
            RigidbodyConstraints k = rb.constraints;
            v = new Vector3((k & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : v.x, (k & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : v.y, (k & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : v.z);
            bool resting = rb.mContacts.Count > 0 && v.y <= 0f;
            if (!resting && rb.useGravity && (k & RigidbodyConstraints.FreezePositionY) == 0)
            {
                v.y -= Gravity * dt;
            }
            Vector3 move = v * dt;
            if (resting)
            {
                move.y = 0f;
            }
            Bounds box = BodyBox(rb);
            Bounds moved = box;
            moved.center += move;
            float top = float.NegativeInfinity;
            List<KeyValuePair<Collider, float>> found = new List<KeyValuePair<Collider, float>>();
            foreach (Collider c in live)
            {
                if (c.isTrigger || ReferenceEquals(c.attachedRigidbody, rb))
                {
                    continue;
                }
                Bounds cb = c.bounds;
                float ctop = cb.max.y;
                bool overlap = moved.min.x < cb.max.x && moved.max.x > cb.min.x && moved.min.z < cb.max.z && moved.max.z > cb.min.z;
                bool lands = resting ? Math.Abs(box.min.y - ctop) <= Tolerance : box.min.y >= ctop - Tolerance && moved.min.y <= ctop;
                if (overlap && lands)
                {
                    found.Add(new KeyValuePair<Collider, float>(c, ctop));
                    top = Math.Max(top, ctop);
                }
            }
            foreach (KeyValuePair<Collider, float> f in found)
            {
                if (f.Value >= top - Tolerance)
                {
                    contacts.Add(f.Key);
                }
            }
            if (contacts.Count > 0)
            {
                move.y = top - box.min.y;
                v = new Vector3(v.x * 0.9f, Math.Max(v.y, 0f), v.z * 0.9f);
            }
            rb.transform.position += move;
            rb.velocity = v;
        }

        // The union of the enabled solid colliders on the body's object and its children without a
        // rigidbody of their own; a point at the body's position when there are none.
        private static Bounds BodyBox(Rigidbody rb)
        {
            List<Collider> own = new List<Collider>();
            Collect(rb.gameObject, own, true);
            if (own.Count == 0)
            {
                return new Bounds(rb.transform.position, Vector3.zero);
            }
            Bounds box = own[0].bounds;
            foreach (Collider c in own)
            {
                box.Encapsulate(c.bounds);
            }
            return box;
        }

        private static void Collect(GameObject go, List<Collider> list, bool top)
        {
            if (!go.activeInHierarchy || (!top && !(go.GetComponent<Rigidbody>() is null)))
            {
                return;
            }
            foreach (Collider c in go.GetComponents<Collider>())
            {
                if (c.enabled && !c.isTrigger)
                {
                    list.Add(c);
                }
            }
            foreach (Transform child in go.transform.mChildren)
            {
                Collect(child.gameObject, list, false);
            }
        }
    }
}
