// Stand-in for UnityEngine.GameObject: components, tag, layer, the active state with its
// Awake/OnEnable/OnDisable messages, and the component and Find lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool kept;
        internal bool asset;

        /// <summary>
        /// Any string is stored here, while Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity refuses a layer outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(typeof(Transform));
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        /// <summary>
        /// A prefab (asset) root and everything under it is never active in the scene, so it gets
        /// no messages and no physics, but its clones keep its active state.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfField || asset || destroyed)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (was != activeInHierarchy)
            {
                Engine.Refresh(this);
            }
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in require.required)
                {
                    if (GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.gameObject = this;
                    rect.ReplaceTransform(transform);
                    components[0] = rect;
                }
                return transform;
            }
            Component component = Attach(type);
            Engine.Refresh(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// This object first, then its children depth first; inactive ones only when asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                // A name containing '/' is compared as a whole string here, while Unity treats it
                // as a path down the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
