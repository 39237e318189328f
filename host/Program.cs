/*
 * Drives the game headlessly from standard input. Main registers the scenes, loads scene 0 and
 * runs one frame, then hands each line to Run, which splits it into at most three words and turns
 * the first word into one of these: frame advances, input changes, a call on the top screen, or a
 * printout. Press and click advance one frame after acting, so their effect can be seen at once.
 * Hold, release and axis only change input and need a later wait or frames. Show and State read
 * the live objects through the managers' instance fields and print to standard output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using XInputDotNetPure;

namespace Host
{
    /// <summary>
    /// The start: does the engine player's part. It registers the scenes, loads scene 0 and runs
    /// frames of 1/50 s while it reads typed commands, one a line, from standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Seconds per simulated frame, so 50 frames make a second. Wait turns seconds into frames
        /// by dividing by this.
        /// </summary>
        public const float Frame = 0.02f;

        /// <summary>
        /// The PlayerPrefs keys State reports. Only keys that exist are printed, each read as an
        /// int.
        /// </summary>
        static readonly string[] prefKeys = { "Level0", "Level1", "Level2", "Level3", "LevelComplete", "La Star", "Random", "ShadowFound", "WarpZone1" };

        public static void Main()
        {
            Scenes.Register();
            Application.LoadLevel(0);
            // One frame runs before any input is read, so the first command already sees scene 0
            // after a frame.
            Engine.RunFrame(Frame);
            string line;
            // Stops at end of input or at a line that is "quit" once trimmed. PlayerPrefs are
            // saved only after the loop ends.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Run(line);
            }
            PlayerPrefs.Save();
        }

        public static void Frames(int count)
        {
            // A count of zero or less runs no frame.
            for (int i = 0; i < count; i++)
            {
                Engine.RunFrame(Frame);
            }
        }

        /// <summary>Runs one typed command.</summary>
        public static void Run(string line)
        {
            // The limit of three keeps inner spaces in the third word, so "click Method two words"
            // passes "two words" as one argument. RemoveEmptyEntries folds repeated spaces.
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            string argument = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "wait":
                    // Seconds are divided by 0.02 and rounded, so "wait 0.5" runs 25 frames. The
                    // invariant culture makes the dot the decimal point on any locale.
                    Frames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Frame));
                    break;
                case "frames":
                    Frames(int.Parse(argument));
                    break;
                case "press":
                    // The one frame after the press lets the game see it.
                    Input.Press(argument);
                    Frames(1);
                    break;
                case "hold":
                    Input.Hold(argument);
                    break;
                case "release":
                    Input.Release(argument);
                    break;
                case "axis":
                    // The value is the whole remainder after the axis name.
                    Input.SetAxis(argument, float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Click(argument, words.Length > 2 ? words[2] : "");
                    break;
                case "show":
                    Console.WriteLine(Show());
                    break;
                case "state":
                    Console.WriteLine(State());
                    break;
                default:
                    // Any unknown first word prints this list and runs no frame.
                    Console.WriteLine("commands: wait S, frames N, press NAME, hold NAME, release NAME, axis NAME VALUE, click METHOD [ARG], show, state, quit");
                    break;
            }
        }

        /// <summary>The screen on top: the one active screen under the ScreenManager.</summary>
        public static UIScreen TopScreen()
        {
            ScreenManager manager = ScreenManager.instance;
            // GetComponentInChildren looks only at active objects. Scenes builds every screen
            // inactive, so only a shown screen is found. With no manager the result is null.
            return manager == null ? null : manager.GetComponentInChildren<UIScreen>();
        }

        /// <summary>
        /// Calls a public method of the top screen as its button or field would, with an int or a
        /// text; what it throws is logged, as the engine's event system does.
        /// </summary>
        public static void Click(string method, string argument)
        {
            UIScreen screen = TopScreen();
            // Takes the first public method with this name and at most one parameter. For
            // overloads the pick follows GetMethods' order.
            MethodInfo found = screen == null ? null : screen.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
            if (found == null)
            {
                Console.WriteLine("no method " + method + " on the top screen");
                return;
            }
            object[] arguments = null;
            if (found.GetParameters().Length == 1)
            {
                // An int parameter parses the text as an int. Any other parameter type receives
                // the text itself.
                arguments = new object[] { found.GetParameters()[0].ParameterType == typeof(int) ? (object)int.Parse(argument) : argument };
            }
            try
            {
                // Invoke wraps whatever the method throws in TargetInvocationException. Unwrapping
                // it logs the method's own exception and lets the session go on.
                found.Invoke(screen, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            // The frame runs even when the method threw.
            Frames(1);
        }

        /// <summary>The loaded scene, the top screen and each Text a person would see.</summary>
        public static string Show()
        {
            var lines = new List<string>();
            lines.Add("scene: " + Application.loadedLevelName);
            UIScreen top = TopScreen();
            lines.Add("screen: " + (top == null ? "none" : top.GetType().Name));
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Camera drawnBy = text.GetComponentInParent<Camera>();
                // A Text counts only if it is enabled, not fully transparent, not empty, and drawn
                // by no camera or by an enabled one. The HUD labels under the UI camera drop out
                // when that camera is off.
                if (text.enabled && text.color.a > 0f && text.text != "" && (drawnBy == null || drawnBy.enabled))
                {
                    lines.Add(text.name + ": " + text.text);
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        public static string State()
        {
            var lines = new List<string>();
            lines.Add("timeScale: " + Time.timeScale);
            GameManager game = GameManager.instance;
            // GameManager is built only in level scenes. In the menu the game lines are skipped
            // and the rest still prints.
            if (game != null)
            {
                UIManager ui = UIManager.instance;
                lines.Add("control: " + game.allowedToControl);
                lines.Add("player: " + game.player.transform.position);
                lines.Add("confidence: " + game.confidence + " (" + game.currentState + ")");
                lines.Add("speedTotal: " + game.speedTotal);
                lines.Add("timeLeft: " + game.timeLeft.ToString("0.00"));
                lines.Add("boostBar: " + ui.boostBar);
                lines.Add("combo: " + ui.combo);
                lines.Add("endScore: " + (ui.endScore == null ? "" : string.Join(", ", ui.endScore.Select(p => p.Key + " " + p.Value))));
            }
            Screens screens = Screens.instance;
            if (screens != null)
            {
                // Lists by name every private bool field declared on Screens itself whose value is
                // true.
                IEnumerable<string> modes = typeof(Screens).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => f.FieldType == typeof(bool) && (bool)f.GetValue(screens)).Select(f => f.Name);
                lines.Add("modes: " + string.Join(", ", modes));
            }
            lines.Add("prefs: " + string.Join(", ", prefKeys.Where(PlayerPrefs.HasKey).Select(k => k + " " + PlayerPrefs.GetInt(k))));
            // Reads the two motor levels last set on pad one.
            GamePad.GetVibration(PlayerIndex.One, out float left, out float right);
            lines.Add("pad: " + left + ", " + right);
            AudioManager audio = AudioManager.instance;
            if (audio != null)
            {
                // Prints the clip name, adds "playing" when the source is playing, and prints
                // "off" when there is no clip.
                lines.Add("radio: " + (audio.audioSource.clip == null ? "off" : audio.audioSource.clip.name + (audio.audioSource.isPlaying ? " playing" : "")));
            }
            lines.Add("snapshot: " + (AudioMixerSnapshot.inForce == null ? "none" : AudioMixerSnapshot.inForce.name));
            return string.Join(Environment.NewLine, lines);
        }
    }
}
