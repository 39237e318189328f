// Stand-in for UnityEngine's colliders (Collider, BoxCollider, SphereCollider, CapsuleCollider,
// MeshCollider): plain shapes for the stand-in physics. Each is taken as an axis-aligned box in
// world space, placed by its transform's position and lossyScale (rotation is ignored).

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The shape's local centre and size, or false when it has none.</summary>
        internal virtual bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }

        /// <summary>The shape as a world box, or false when it has none.</summary>
        internal bool WorldBox(out Bounds box)
        {
            box = new Bounds();
            if (!LocalBox(out Vector3 center, out Vector3 size))
            {
                return false;
            }
            Vector3 scale = transform.lossyScale;
            size = new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z));
            box = new Bounds(transform.TransformPoint(center), size);
            return true;
        }

        /// <summary>The nearest Rigidbody on this object or above it, as Unity's attachedRigidbody.</summary>
        internal Rigidbody body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody found = t.gameObject.GetComponent<Rigidbody>();
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = Vector3.one * (2f * radius);
            return true;
        }
    }

    /// <summary>Upright (along y), as Unity's default direction; height includes the caps.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius);
            return true;
        }
    }

    /// <summary>The box around its mesh; no shape while it has no mesh.</summary>
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool LocalBox(out Vector3 center, out Vector3 size)
        {
            if (sharedMesh == null)
            {
                return base.LocalBox(out center, out size);
            }
            center = sharedMesh.bounds.center;
            size = sharedMesh.bounds.size;
            return true;
        }
    }
}
