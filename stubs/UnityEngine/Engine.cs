// The engine player's core, standing in for Unity's: it keeps the live objects, sends the
// messages by name, runs one frame at a time in Unity's order and loads the scenes that the
// host registers. Nothing here renders; time is simulated.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Marks engine bookkeeping that Instantiate does not copy into a clone.</summary>
        [AttributeUsage(AttributeTargets.Field)]
        internal sealed class NotCopied : Attribute
        {
        }

        internal struct Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float due;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int loading;

        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;
        static double fixedTime;

        /// <summary>Exceptions thrown by the game's code, logged and survived as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Registers a scene in build order: its name and the code that builds it.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// Makes a root into a prefab: kept out of the scene (no messages, no physics, no Find)
        /// while its clones come out active.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.asset = true;
            return root;
        }

        /// <summary>
        /// Builds objects as a scene file would: their fields are set before any Awake runs.
        /// </summary>
        public static void Build(Action build)
        {
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            WakeAll();
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void RunFrame(float seconds)
        {
            Input.BeginFrame();
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started && !b.destroyed && !Doomed(b))
                {
                    b.started = true;
                    object result = Send(b, "Start");
                    if (result is System.Collections.IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }

            if (Time.timeScale > 0f)
            {
                float frameDelta = Time.deltaTime;
                fixedTime += frameDelta;
                while (fixedTime >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Call("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = frameDelta;
            }

            Physics.SendContacts();
            Call("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Ready)
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Invocation call in invokes.ToArray())
            {
                if (Time.time >= call.due && Time.frameCount > call.frame)
                {
                    invokes.Remove(call);
                    if (!call.owner.destroyed)
                    {
                        Send(call.owner, call.methodName);
                    }
                }
            }

            Call("LateUpdate");

            foreach (var pair in destroys.ToArray())
            {
                if (Time.time >= pair.Value || !pair.Key)
                {
                    destroys.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }

            if (pendingScene >= 0)
            {
                LoadScene();
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started && !b.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls the message on one behaviour, if it declares it; an exception is logged and the
        /// frame goes on.
        /// </summary>
        internal static object Send(MonoBehaviour target, string message, object argument = null)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a physics message to every behaviour of an active object.</summary>
        internal static void SendMessage(GameObject target, string message, object argument)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in target.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && !b.destroyed)
                {
                    Send(b, message, argument);
                }
            }
        }

        /// <summary>
        /// Brings one component's messages up to date with its object's active state and its own
        /// enabled flag: Awake once, then OnEnable or OnDisable on a change.
        /// </summary>
        internal static void Refresh(Component c)
        {
            if (loading > 0 || c.destroyed || !(c is MonoBehaviour b))
            {
                return;
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool shouldLive = active && b.enabled && !b.destroyed;
            if (shouldLive && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!active)
            {
                b.StopAllCoroutines();
            }
        }

        /// <summary>Refreshes a whole hierarchy after its active state changed.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
            {
                Refresh(c);
            }
        }

        /// <summary>Wakes every component built while loading, in creation order.</summary>
        internal static void WakeAll()
        {
            if (loading > 0)
            {
                return;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.awoken || b.live != (b.enabled && b.gameObject.activeInHierarchy))
                {
                    Refresh(b);
                }
            }
        }

        internal static IEnumerable<T> Live<T>() where T : Object
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    yield return t;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is T found && !c.destroyed)
                    {
                        yield return found;
                    }
                }
            }
        }

        /// <summary>
        /// True when the behaviour or an object above it waits to be destroyed; such a behaviour
        /// (a duplicate that destroyed itself in Awake) never starts.
        /// </summary>
        static bool Doomed(MonoBehaviour b)
        {
            foreach (var pair in destroys)
            {
                if (pair.Key == b || (pair.Key is GameObject go && b.transform.IsChildOf(go.transform)))
                {
                    return true;
                }
            }
            return false;
        }

        internal static void ScheduleDestroy(Object obj, float due)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // Taken first: the loop below destroys the transforms too, and a destroyed one
                // is not found.
                Transform[] hierarchy = go.GetComponentsInChildren<Transform>(true);
                foreach (Component c in go.GetComponentsInChildren<Component>(true))
                {
                    DestroyComponent(c);
                }
                foreach (Transform t in hierarchy)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.DetachFromParent();
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                b.StopAllCoroutines();
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        internal static AsyncOperation RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.Log("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings");
                return new AsyncOperation();
            }
            pendingScene = index;
            pendingOperation = pendingOperation ?? new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>
        /// Destroys every root that DontDestroyOnLoad does not keep, then builds the new scene.
        /// </summary>
        static void LoadScene()
        {
            int index = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = -1;
            pendingOperation = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.kept)
                {
                    DestroyNow(go);
                }
            }
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            Build(scenes[index].Value);
            operation.isDone = true;
        }

        /// <summary>For tests: forgets every object, the scenes, time, input and the saved prefs in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            errors.Clear();
            pendingScene = -1;
            pendingOperation = null;
            fixedTime = 0;
            loading = 0;
            Application.loadedLevel = -1;
            Application.loadedLevelName = null;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Unload();
        }
    }
}
