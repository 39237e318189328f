// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the link to the GameObject,
// the enabled state, coroutines and Invoke. The frame loop (Engine) drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return gameObject.tag == value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField != value)
                {
                    enabledField = value;
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [Engine.NotCopied]
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even when the object is inactive in the hierarchy; Unity instead logs an
            // error that the game object is inactive and starts no coroutine.
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine coroutine = StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));
            coroutine.methodName = methodName;
            return coroutine;
        }

        /// <summary>Stops every coroutine of this behaviour that was started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.methodName == methodName)
                {
                    c.Stop();
                }
            }
        }

        /// <summary>
        /// Stops the coroutine running this very enumerator; a new enumerator of the same method
        /// matches nothing.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.routine == routine)
                {
                    c.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            // A method name that the behaviour's class does not declare is skipped silently when
            // it falls due here, while Unity logs an error that the method couldn't be called.
            Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, due = Time.time + time, frame = Time.frameCount });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running coroutine. It resumes in the frame's coroutine pass once what it yielded is
    /// over, never in the frame it yielded in; a finished inner coroutine resumes its waiter at once.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        object waitingOn;
        float resumeAt;
        int yieldFrame;
        Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get
            {
                if (done || Time.frameCount <= yieldFrame)
                {
                    return false;
                }
                if (waitingOn is WaitForSeconds)
                {
                    return Time.time >= resumeAt;
                }
                if (waitingOn is Coroutine inner)
                {
                    return inner.done;
                }
                if (waitingOn is AsyncOperation operation)
                {
                    return operation.isDone;
                }
                return true;
            }
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish();
                return;
            }
            waitingOn = routine.Current;
            yieldFrame = Time.frameCount;
            if (waitingOn is WaitForSeconds wait)
            {
                resumeAt = Time.time + wait.seconds;
            }
            else if (waitingOn is Coroutine inner && !inner.done)
            {
                inner.waiter = this;
            }
        }

        void Finish()
        {
            if (done)
            {
                return;
            }
            done = true;
            owner.coroutines.Remove(this);
            if (waiter != null && !waiter.done)
            {
                Coroutine outer = waiter;
                waiter = null;
                outer.Step();
            }
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
