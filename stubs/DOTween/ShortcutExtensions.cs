// Replaces DOTween's shortcut extensions (DG.Tweening): DOMove, DOMoveX, DOScale on Transform; DOFade, DOText on UI.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenerCore<Vector3>.Create(target, () => target.position, v => target.position = v, endValue, duration, TweenerCore<Vector3>.LerpVector3);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return TweenerCore<float>.Create(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration, TweenerCore<float>.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return TweenerCore<Vector3>.Create(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, TweenerCore<Vector3>.LerpVector3);
        }
    }

    public static class ShortcutExtensions46
    {
        static readonly System.Random scrambleRandom = new System.Random();

        // The alpha of a Text's or an Image's colour.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenerCore<float>.Create(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, TweenerCore<float>.LerpFloat);
        }

        // Reveals endValue from the left as the tween goes; the rest shows random characters of the scramble set.
        // richTextEnabled is accepted but not used (the game's texts carry no tags).
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled, ScrambleMode scrambleMode, string scrambleChars = null)
        {
            string chars = scrambleMode == ScrambleMode.Numerals ? "0123456789" : scrambleMode == ScrambleMode.Custom ? scrambleChars : null;
            // The starting text is dropped: with ScrambleMode.None the unrevealed part stays empty
            // here, whereas DOTween shows the rest of the starting text.
            return TweenerCore<string>.Create(target, () => target.text, s => target.text = s, endValue, duration, (from, to, t) => Reveal(to, t, chars));
        }

        static string Reveal(string text, float t, string chars)
        {
            if (t >= 1f)
            {
                return text;
            }
            int shown = Math.Max(0, Math.Min(text.Length, (int)(text.Length * t)));
            StringBuilder sb = new StringBuilder(text, 0, shown, text.Length);
            if (!string.IsNullOrEmpty(chars))
            {
                for (int i = shown; i < text.Length; i++)
                {
                    sb.Append(chars[scrambleRandom.Next(chars.Length)]);
                }
            }
            return sb.ToString();
        }
    }
}
