// Stand-in for UnityEngine's physics (Physics, Rigidbody, ForceMode, Collision, RaycastHit): a plain
// step that moves bodies and pushes them out of solid boxes, the trigger and collision messages,
// and the ray, line, sphere and overlap queries. It is not Unity's solver; shapes are the colliders'
// world axis-aligned boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;

        // The velocity change that forces added since the last step will make.
        [Engine.NotCopied]
        internal Vector3 pending;

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>Applied at the next physics step; a kinematic body ignores it, as in Unity.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    pending += force * (Time.fixedDeltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    pending += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    pending += force / mass;
                    break;
                default:
                    pending += force;
                    break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            AddForce(transform.TransformDirection(force), mode);
        }
    }

    /// <summary>What an OnCollision message tells about the other side.</summary>
    public class Collision
    {
        readonly Transform other;

        internal Collision(Collider collider)
        {
            other = Physics.Owner(collider);
        }

        // As in Unity: the other collider's body when it has one, else the collider's own object.
        public Transform transform
        {
            get { return other; }
        }

        public GameObject gameObject
        {
            get { return other.gameObject; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        // As in Unity: the hit collider's body when it has one, else the collider's own transform.
        public Transform transform
        {
            get { return collider == null ? null : Physics.Owner(collider); }
        }
    }

    public static class Physics
    {
        // A collider taking part: its world box and the body it belongs to.
        sealed class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public Bounds box;
        }

        // A pair that touched in the last message pass.
        sealed class Contact
        {
            public Collider a;
            public Collider b;
            public bool trigger;

            public bool Same(Contact other)
            {
                return other.trigger == trigger
                    && ((ReferenceEquals(other.a, a) && ReferenceEquals(other.b, b)) || (ReferenceEquals(other.a, b) && ReferenceEquals(other.b, a)));
            }
        }

        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Solid pairs this close count as touching, so a body resting on the floor stays in contact.
        const float Skin = 0.01f;

        // Overlaps this thin count as touching only (float rounding of positions far out).
        const float Epsilon = 0.001f;

        // The default physic material's dynamic friction.
        const float Friction = 0.6f;

        static List<Contact> contacts = new List<Contact>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out RaycastHit hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(ray.origin, ray.direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1)
        {
            return Linecast(start, end, out RaycastHit hitInfo, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
        {
            return Cast(start, end - start, 0f, (end - start).magnitude, layerMask, out hitInfo);
        }

        /// <summary>Sweeps a sphere: a ray against the boxes grown by the radius.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var found = new List<Collider>();
            foreach (Shape s in Shapes(layerMask))
            {
                if ((ClosestPoint(s.box, position) - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(s.collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The nearest box along the ray within maxDistance. As in Unity, a box the ray starts
        /// inside is not hit, and triggers are.
        /// </summary>
        static bool Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            bool found = false;
            foreach (Shape s in Shapes(layerMask))
            {
                Bounds grown = s.box;
                grown.extents += Vector3.one * radius;
                if (Enter(grown, origin, dir, out float distance) && distance <= maxDistance && (!found || distance < hit.distance))
                {
                    found = true;
                    hit.distance = distance;
                    hit.collider = s.collider;
                    hit.point = ClosestPoint(s.box, origin + dir * distance);
                }
            }
            return found;
        }

        /// <summary>Where the ray enters the box; false when it misses it or starts inside it.</summary>
        static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float distance)
        {
            float[] o = Axes(origin);
            float[] d = Axes(dir);
            float[] lo = Axes(box.min);
            float[] hi = Axes(box.max);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near >= 0f && near <= far;
        }

        /// <summary>
        /// One fixed step: each non-kinematic body on an active object, in creation order, takes
        /// its forces, gravity and drag and moves its transform by its velocity, axis by axis (y,
        /// then x, then z); its solid colliders stop at the faces of the other solid colliders in
        /// their way, and the velocity into such a face is zeroed (so a fast fall cannot pass
        /// through the floor, and a seam between floor boxes does not catch). A body stopped on a
        /// face below it slides on with contact friction. A body left inside
        /// another collider (built there, or something moved into it) is pushed out along the
        /// axis of shallowest penetration.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<Shape> shapes = Shapes(-1);
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody body && !body.destroyed && !body.isKinematic)
                    {
                        Step(body, dt, shapes);
                    }
                }
            }
        }

        static void Step(Rigidbody body, float dt, List<Shape> shapes)
        {
            Vector3 v = body.velocity + body.pending;
            body.pending = Vector3.zero;
            if (body.useGravity)
            {
                v += gravity * dt;
            }
            v *= Mathf.Clamp01(1f - dt * body.drag);

            List<Shape> own = shapes.FindAll(s => ReferenceEquals(s.body, body) && !s.collider.isTrigger);
            List<Shape> others = shapes.FindAll(s => !ReferenceEquals(s.body, body) && !s.collider.isTrigger);
            float[] velocity = Axes(v);
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float wanted = velocity[axis] * dt;
                float move = wanted;
                foreach (Shape a in own)
                {
                    foreach (Shape b in others)
                    {
                        move = Sweep(a.box, b.box, axis, move);
                    }
                }
                if (move != wanted)
                {
                    velocity[axis] = 0f;
                    if (axis == 1 && wanted < 0f)
                    {
                        // Standing on a solid collider: friction takes speed along the surface, never reversing it.
                        float along = new Vector3(velocity[0], 0f, velocity[2]).magnitude;
                        float kept = along > 0f ? Mathf.Max(0f, along - Friction * -gravity.y * dt) / along : 0f;
                        velocity[0] *= kept;
                        velocity[2] *= kept;
                    }
                }
                Move(body.transform, axis, move, shapes);
            }

            foreach (Shape a in own)
            {
                foreach (Shape b in others)
                {
                    if (Penetration(a.box, b.box, out int axis, out float depth))
                    {
                        Move(body.transform, axis, depth, shapes);
                        if (velocity[axis] * depth < 0f)
                        {
                            velocity[axis] = 0f;
                        }
                    }
                }
            }
            body.velocity = Vector(velocity);
        }

        /// <summary>
        /// Shortens a move of box a along one axis so that it stops at the face of box b when b
        /// lies in its way.
        /// </summary>
        static float Sweep(Bounds a, Bounds b, int axis, float move)
        {
            float[] aLo = Axes(a.min);
            float[] aHi = Axes(a.max);
            float[] bLo = Axes(b.min);
            float[] bHi = Axes(b.max);
            for (int i = 0; i < 3; i++)
            {
                if (i != axis && (aHi[i] <= bLo[i] + Epsilon || bHi[i] <= aLo[i] + Epsilon))
                {
                    return move;
                }
            }
            if (move > 0f && aHi[axis] <= bLo[axis] + Epsilon)
            {
                return Mathf.Min(move, Mathf.Max(0f, bLo[axis] - aHi[axis]));
            }
            if (move < 0f && bHi[axis] <= aLo[axis] + Epsilon)
            {
                return Mathf.Max(move, Mathf.Min(0f, bHi[axis] - aLo[axis]));
            }
            return move;
        }

        /// <summary>Moves a transform along one axis, and the boxes of every collider under it.</summary>
        static void Move(Transform t, int axis, float distance, List<Shape> shapes)
        {
            if (distance == 0f)
            {
                return;
            }
            float[] step = new float[3];
            step[axis] = distance;
            Vector3 delta = Vector(step);
            t.position += delta;
            foreach (Shape s in shapes)
            {
                if (s.collider.transform.IsChildOf(t))
                {
                    s.box.center += delta;
                }
            }
        }

        /// <summary>
        /// The shortest signed move along one axis that takes box a out of box b; false when they
        /// do not overlap (by more than Epsilon).
        /// </summary>
        static bool Penetration(Bounds a, Bounds b, out int axis, out float depth)
        {
            float[] aLo = Axes(a.min);
            float[] aHi = Axes(a.max);
            float[] bLo = Axes(b.min);
            float[] bHi = Axes(b.max);
            axis = -1;
            depth = 0f;
            for (int i = 0; i < 3; i++)
            {
                float up = bHi[i] - aLo[i];
                float down = aHi[i] - bLo[i];
                if (up <= Epsilon || down <= Epsilon)
                {
                    return false;
                }
                float d = up < down ? up : -down;
                if (axis < 0 || Mathf.Abs(d) < Mathf.Abs(depth))
                {
                    axis = i;
                    depth = d;
                }
            }
            return true;
        }

        /// <summary>
        /// Once a frame: OnTriggerEnter/Stay/Exit for a trigger overlapping a collider where one
        /// of the two has a body, and OnCollisionEnter/Exit for solid pairs touching where one has
        /// a non-kinematic body. A pair whose collider went away (disabled, inactive, destroyed)
        /// gets its Exit. Exits go first, then Enters, then Stays (a new pair gets both).
        /// </summary>
        internal static void SendContacts()
        {
            List<Shape> shapes = Shapes(-1);
            var current = new List<Contact>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i];
                    Shape b = shapes[j];
                    if (a.body != null && ReferenceEquals(a.body, b.body))
                    {
                        continue;
                    }
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    bool paired = trigger
                        ? (a.body != null || b.body != null) && Touching(a.box, b.box, 0f)
                        : (Moving(a.body) || Moving(b.body)) && Touching(a.box, b.box, Skin);
                    if (paired)
                    {
                        current.Add(new Contact { a = a.collider, b = b.collider, trigger = trigger });
                    }
                }
            }

            List<Contact> previous = contacts;
            contacts = current;
            foreach (Contact old in previous)
            {
                if (!current.Exists(old.Same))
                {
                    Deliver(old, old.trigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (Contact now in current)
            {
                if (!previous.Exists(now.Same))
                {
                    Deliver(now, now.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
            }
            foreach (Contact now in current)
            {
                if (now.trigger)
                {
                    Deliver(now, "OnTriggerStay");
                }
            }
        }

        /// <summary>Forgets the pairs remembered between frames.</summary>
        internal static void Reset()
        {
            contacts = new List<Contact>();
        }

        static bool Moving(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        static bool Touching(Bounds a, Bounds b, float skin)
        {
            float[] aLo = Axes(a.min);
            float[] aHi = Axes(a.max);
            float[] bLo = Axes(b.min);
            float[] bHi = Axes(b.max);
            for (int i = 0; i < 3; i++)
            {
                if (aLo[i] > bHi[i] + skin || bLo[i] > aHi[i] + skin)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Both sides get the message, each about the other.</summary>
        static void Deliver(Contact contact, string message)
        {
            Deliver(contact.a, contact.b, message, contact.trigger);
            Deliver(contact.b, contact.a, message, contact.trigger);
        }

        /// <summary>
        /// The collider's object gets the message, and so does its body's object when that is
        /// another one, as in Unity.
        /// </summary>
        static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            object argument = trigger ? (object)other : new Collision(other);
            Engine.SendMessage(self.gameObject, message, argument);
            Rigidbody body = self.body;
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendMessage(body.gameObject, message, argument);
            }
        }

        /// <summary>The collider's body's transform when it has a body, else its own.</summary>
        internal static Transform Owner(Collider collider)
        {
            Rigidbody body = collider.body;
            return body != null ? body.transform : collider.transform;
        }

        /// <summary>The enabled colliders with a shape on active objects whose layer is in the mask.</summary>
        static List<Shape> Shapes(int layerMask)
        {
            var shapes = new List<Shape>();
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.enabled && !collider.destroyed && collider.WorldBox(out Bounds box))
                    {
                        shapes.Add(new Shape { collider = collider, body = collider.body, box = box });
                    }
                }
            }
            return shapes;
        }

        static Vector3 ClosestPoint(Bounds box, Vector3 p)
        {
            Vector3 lo = box.min;
            Vector3 hi = box.max;
            return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
        }

        static float[] Axes(Vector3 v)
        {
            return new[] { v.x, v.y, v.z };
        }

        static Vector3 Vector(float[] a)
        {
            return new Vector3(a[0], a[1], a[2]);
        }
    }
}
