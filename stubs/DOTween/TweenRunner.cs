// Replaces DOTween's hidden updater: a "[DOTween]" object kept across scenes that advances live tweens on scaled time, or on unscaled time where SetUpdate(true) asks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        // Registers a new tween; makes the runner first if there is none (the old one's tweens are dropped).
        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        // Takes a tween out of the runner's hands (a sequence drives it instead).
        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        void LateUpdate()
        {
            foreach (Tween t in tweens.ToArray())
            {
                float dt = t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                if (!t.TargetDestroyed)
                {
                    try
                    {
                        t.GoTo(t.elapsed + dt);
                    }
                    catch (Exception e)
                    {
                        // As DOTween's safe mode: a tween that fails is killed, the others go on.
                        Debug.LogException(e);
                        t.complete = true;
                    }
                }
                if (t.TargetDestroyed || t.complete)
                {
                    tweens.Remove(t);
                }
            }
        }
    }
}
