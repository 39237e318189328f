using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Does what the engine's scene data does for the references a scene leaves empty: every
    /// serialized field of the game's components that points at an engine object and holds
    /// nothing gets a blank placeholder (a child object named after the field, a blank material,
    /// mesh or one-second clip), an empty array gets one, and a missing string reads "".
    /// References to the game's own classes are wired by the scenes, never made up here.
    /// </summary>
    public static class Blanks
    {
        static readonly Assembly engine = typeof(GameObject).Assembly;

        /// <summary>Fills every component of every object built so far.</summary>
        public static void FillAll()
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && c.GetType().Assembly != engine)
                    {
                        Fill(c);
                    }
                }
            }
        }

        static void Fill(Component owner)
        {
            for (Type type = owner.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    object value = field.GetValue(owner);
                    Type fieldType = field.FieldType;
                    if (fieldType == typeof(string) && value == null)
                    {
                        field.SetValue(owner, "");
                    }
                    else if (fieldType.IsArray && Fillable(fieldType.GetElementType()))
                    {
                        var array = (Array)value;
                        if (array == null || array.Length == 0)
                        {
                            array = Array.CreateInstance(fieldType.GetElementType(), 1);
                            field.SetValue(owner, array);
                        }
                        for (int i = 0; i < array.Length; i++)
                        {
                            if ((UnityEngine.Object)array.GetValue(i) == null)
                            {
                                array.SetValue(Make(fieldType.GetElementType(), field.Name + i, owner), i);
                            }
                        }
                    }
                    else if (Fillable(fieldType) && (UnityEngine.Object)value == null)
                    {
                        field.SetValue(owner, Make(fieldType, field.Name, owner));
                    }
                }
            }
        }

        static bool Fillable(Type type)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(type) && type.Assembly == engine;
        }

        static UnityEngine.Object Make(Type type, string name, Component owner)
        {
            if (type == typeof(AudioClip))
            {
                return AudioClip.Create(name, 44100, 1, 44100, false);
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var blank = (UnityEngine.Object)Activator.CreateInstance(type);
                blank.name = name;
                return blank;
            }
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject))
            {
                return go;
            }
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
    }
}
