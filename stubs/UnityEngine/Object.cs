// Stand-in for UnityEngine.Object: names, destruction (a destroyed object compares equal to null),
// cloning with Instantiate, DontDestroyOnLoad and the Find helpers. The engine does not run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && destroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the short type name, as in "Cube (GameObject)", where Unity's gives the full
            // name, "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // As in Unity, only a root object is kept.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.transform.parent == null)
            {
                go.kept = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.Live<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Engine.Live<T>()).ToArray();
        }

        /// <summary>
        /// Copies a GameObject's whole hierarchy; every field that points inside it points at the
        /// clone's counterpart. The clone is a root with the original's active state.
        /// </summary>
        static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            // A null original throws NullReferenceException here, and an original that is neither
            // a GameObject nor a Component, such as a ScriptableObject, throws
            // InvalidCastException. Unity throws ArgumentException for a null original and can
            // clone any Object.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            Engine.Build(() =>
            {
                GameObject root = CloneHierarchy(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
                root.transform.localScale = source.transform.lossyScale;
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            });
            return map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfField = source.activeSelf;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        copy.AddComponent<RectTransform>();
                    }
                    copy.transform.CopyLocal((Transform)c);
                    map[c] = copy.transform;
                    continue;
                }
                Component cc = copy.Attach(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Transform child in source.transform)
            {
                CloneHierarchy(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included, unless
                // it is marked NotCopied, whereas Unity copies only serialized fields and leaves
                // the rest at their defaults. A field that holds a plain [Serializable] class
                // object ends up pointing at the same instance as the original's field, where
                // Unity's serialization gives the clone its own copy.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(Engine.NotCopied), false))
                    {
                        continue;
                    }
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IEnumerable && value.GetType().IsGenericType)
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            return value;
        }
    }
}
