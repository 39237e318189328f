// Replaces DOTween (DG.Tweening), the tweening library: a small working version of the parts the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();

    public delegate void DOSetter<T>(T pNewValue);

    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InQuint,
        InExpo
    }

    public enum ScrambleMode
    {
        None,
        Numerals,
        Custom
    }

    public static class DOTween
    {
        // Tweens a value reached only through a getter and a setter (no target object).
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenerCore<float>.Create(null, getter, setter, endValue, duration, TweenerCore<float>.LerpFloat);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenRunner.Add(s);
            return s;
        }
    }
}
