// Stand-in for UnityEngine.Transform and RectTransform: a real hierarchy of local position,
// rotation and scale, with the world values and conversions derived from it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentField;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        internal void CopyLocal(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            if (this is RectTransform rect && other is RectTransform otherRect)
            {
                rect.anchorMin = otherRect.anchorMin;
                rect.anchorMax = otherRect.anchorMax;
            }
        }

        /// <summary>Takes the place of another transform in its hierarchy (AddComponent of RectTransform).</summary>
        internal void ReplaceTransform(Transform old)
        {
            CopyLocal(old);
            parentField = old.parentField;
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(old)] = this;
            }
            children.AddRange(old.children);
            foreach (Transform child in children)
            {
                child.parentField = this;
            }
            old.children.Clear();
            old.parentField = null;
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// A bad index throws ArgumentOutOfRangeException from the list, where Unity throws a
        /// UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Enumerates a copy of the child list taken at the start, so reparenting children inside a
        /// foreach loop neither skips nor repeats any; Unity's enumerator walks the live children
        /// by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentField)
            {
                if (t == other)
                {
                    return true;
                }
            }
            return false;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            DetachFromParent();
            parentField = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            if (was != gameObject.activeInHierarchy)
            {
                Engine.Refresh(gameObject);
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        internal void DetachFromParent()
        {
            if (parentField != null)
            {
                parentField.children.Remove(this);
                parentField = null;
            }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentField == null ? local : parentField.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = (parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value).normalized; }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return localToWorldMatrix.MultiplyPoint3x4(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(point);
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            return localToWorldMatrix.MultiplyVector(vector);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
