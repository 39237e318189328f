// Stand-ins for Unity's engine services: simulated Time, Input set by the host or a test,
// Application's scene loading, Debug output to the console, the cursor and the script
// attributes. The engine player (Engine) drives them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        F1,
        LeftControl,
        LeftShift
    }

    /// <summary>
    /// Buttons and keys share one set of names (a KeyCode reads by its name). A press is down for
    /// the frame it starts in; a held name stays down until released; an axis keeps its value.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> presses = new HashSet<string>();
        static readonly HashSet<string> current = new HashSet<string>();
        static readonly HashSet<string> previous = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Presses a button or key for the next frame only.</summary>
        public static void Press(string name)
        {
            presses.Add(name);
        }

        public static void Hold(string name)
        {
            held.Add(name);
        }

        public static void Release(string name)
        {
            held.Remove(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        internal static void BeginFrame()
        {
            previous.Clear();
            previous.UnionWith(current);
            current.Clear();
            current.UnionWith(held);
            current.UnionWith(presses);
            presses.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            presses.Clear();
            current.Clear();
            previous.Clear();
            axes.Clear();
        }

        /// <summary>
        /// A name never pressed or held just reads false here; Unity throws an ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string name)
        {
            return current.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return current.Contains(name) && !previous.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetButton(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        /// <summary>
        /// An axis that was never set reads 0 here; Unity throws an ArgumentException for an axis
        /// not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string name)
        {
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.RequestScene(index);
        }

        public static void LoadLevel(string name)
        {
            LoadLevelAsync(name);
        }

        /// <summary>An unknown name is logged and loads nothing.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0)
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation();
            }
            return Engine.RequestScene(index);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Engine.errors.Add(exception);
            Console.WriteLine(exception);
        }

        /// <summary>
        /// Draws nothing; Unity shows the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in the attribute's header field for the
        /// Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] required;

        public RequireComponent(params Type[] required)
        {
            this.required = required;
        }
    }
}
