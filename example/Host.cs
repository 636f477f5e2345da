// The host: plays the engine's part for the game. It registers the scenes, starts at "Menu", runs
// frames of 1/60 s and passes the player's input, one command a line:
//   wait S | click PATH | slide PATH V | scroll PATH X | hold X Y | release | back | focus | show [PATH] | prefs
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances the engine by exactly 1/60 s, whatever real time passes.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>
        /// World position of the pointer while a hold is active, null once released; Frame
        /// re-applies it on each frame, so a hold lasts through waits and other commands.
        /// </summary>
        static Vector2? held;

        /// <summary>Where show, prefs and the log go.</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Clears the engine, reads the prefs file (null: memory only), runs setup (a test's own
        /// prefs) and starts at the menu.
        /// </summary>
        public static void Start(string prefsFile, Action setup = null)
        {
            // Clearing held first keeps a hold left from an earlier Start from reaching the new
            // run.
            held = null;
            Engine.Reset();
            PlayerPrefs.UseFile(prefsFile);
            // setup runs after the prefs file is read, so values it writes replace those from the
            // file.
            if (setup != null) setup();
            // When Engine.PrintLog is set, each played sound is logged as its clip name (the
            // source's name when the clip is null), " (loop)" for looping sounds, and its volume
            // to at most two decimals, e.g. 0.5 as "0.5" and 0.333 as "0.33".
            Engine.SoundPlayed += (source, clip, loop) =>
            {
                if (Engine.PrintLog) Output.WriteLine("[sound] " + (clip != null ? clip.name : source.name) + (loop ? " (loop)" : string.Empty)
                    + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
            };
            Scenes.Register();
            Engine.StartScene("Menu");
            // One frame runs before returning, so the menu has had a frame before the first
            // command.
            Frame();
        }

        public static void Frame(Action input = null)
        {
            // Inside each frame the held pointer is applied before the caller's input, so a
            // command's own input comes after it; without a main camera the hold is skipped for
            // that frame.
            Engine.Frame(FrameTime, () =>
            {
                if (held.HasValue && Camera.main != null) Input.SetMouse(Camera.main.WorldToScreenPoint(held.Value), true);
                if (input != null) input();
            });
        }

        public static void Wait(float seconds)
        {
            // Runs whole frames with half a frame of slack against float drift: wait 1 stops once
            // t passes 1 − 1/120, giving 60 frames, and wait 0 gives none. It also stops early
            // once the engine has quit.
            for (float t = 0; t < seconds - FrameTime / 2 && !Engine.HasQuit; t += FrameTime) Frame();
        }

        /// <summary>Runs one command line; false for an unknown command.</summary>
        public static bool Execute(string line)
        {
            // Words split on spaces and tabs with empties dropped; a blank line or one starting
            // with # counts as handled. rest is the line after the command word, so a path may
            // contain spaces; a missing argument, as in a bare "wait", throws instead of returning
            // false.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "wait":
                    Wait(Number(words[1]));
                    return true;
                case "click":
                    Frame(() => Click(Find(rest)));
                    return true;
                case "slide":
                    // slide and scroll take the last word as the value and the words between
                    // command and value as the path, e.g. "slide Panel/Volume 0.5" sets the slider
                    // at Panel/Volume to 0.5.
                    Frame(() => Find(Path(words)).GetComponent<Slider>().value = Number(words.Last()));
                    return true;
                case "scroll":
                    Frame(() => Find(Path(words)).GetComponent<ScrollRect>().horizontalNormalizedPosition = Number(words.Last()));
                    return true;
                case "hold":
                    // hold only stores the world point; the pressed pointer is sent by Frame on
                    // this and every later frame until release.
                    held = new Vector2(Number(words[1]), Number(words[2]));
                    Frame();
                    return true;
                case "release":
                    held = null;
                    // release lets go at the pointer's last position, in a single frame.
                    Frame(() => Input.SetMouse(Input.mousePosition, false));
                    return true;
                case "back":
                    Frame(() => Input.PressKey(KeyCode.Escape));
                    return true;
                case "focus":
                    // focus takes two frames: focus lost, then regained.
                    Frame(() => Engine.Focus(false));
                    Frame(() => Engine.Focus(true));
                    return true;
                case "show":
                    Output.Write(Show(rest));
                    return true;
                case "prefs":
                    foreach (var pair in PlayerPrefs.All()) Output.WriteLine(pair.Key + " = " + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                    return true;
                default:
                    Output.WriteLine("unknown command: " + words[0]);
                    return false;
            }
        }

        /// <summary>
        /// Joins words 1 to n−2 with single spaces, leaving out the command and the final value.
        /// </summary>
        static string Path(string[] words) { return string.Join(" ", words.Skip(1).Take(words.Length - 2)); }

        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        static GameObject Find(string path)
        {
            // Unlike Show, a missing object here throws, which aborts the whole command.
            GameObject go = Engine.FindPath(path);
            if (go == null) throw new ArgumentException("No object at " + path);
            return go;
        }

        /// <summary>Press and release on a UI object: its pointer handlers, then its click.</summary>
        static void Click(GameObject target)
        {
            // An inactive target only produces a warning, and no handler runs.
            if (!target.activeInHierarchy)
            {
                Debug.LogWarning("Not on screen: " + target.name);
                return;
            }
            var data = new PointerEventData(EventSystem.current);
            // Only handlers on the target object itself are called, pointer-down before
            // pointer-click, both sharing one fresh PointerEventData; handlers on parents are not
            // reached.
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(data);
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(data);
        }

        /// <summary>Each active object under the path (all roots when empty) with what it shows.</summary>
        public static string Show(string path = "")
        {
            var text = new StringBuilder();
            if (string.IsNullOrEmpty(path))
            {
                // With no path every root is described under its own name as its path.
                foreach (GameObject root in Engine.Roots()) Describe(root.transform, root.name, text);
            }
            else
            {
                GameObject go = Engine.FindPath(path);
                if (go == null) text.AppendLine("nothing at " + path);
                else Describe(go.transform, path, text);
            }
            return text.ToString();
        }

        static void Describe(Transform t, string path, StringBuilder text)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!t.gameObject.activeInHierarchy) return;
            var parts = new StringBuilder();
            Text label = t.GetComponent<Text>();
            if (label != null && label.enabled) parts.Append(" \"" + label.text + "\"");
            Image image = t.GetComponent<Image>();
            // A sprite is named only for an enabled image with a sprite, and a fully transparent
            // one is marked (clear); fill is printed for any Filled image, enabled or not.
            if (image != null && image.enabled && image.sprite != null) parts.Append(" sprite=" + image.sprite.name + (image.color.a == 0 ? " (clear)" : string.Empty));
            if (image != null && image.type == Image.Type.Filled) parts.Append(" fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            Slider slider = t.GetComponent<Slider>();
            if (slider != null) parts.Append(string.Format(CultureInfo.InvariantCulture, " slider={0:0.##} [{1:0.##}..{2:0.##}]", slider.value, slider.minValue, slider.maxValue));
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null) parts.Append(toggle.isOn ? " [on]" : " [off]");
            // World position, to two decimals, is printed only for sprite objects outside the UI:
            // a SpriteRenderer on a plain Transform.
            if (!(t is RectTransform) && t.GetComponent<SpriteRenderer>() != null)
            {
                parts.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", t.position.x, t.position.y));
            }
            Button button = t.GetComponent<Button>();
            if (button != null) parts.Append(button.interactable ? " [button]" : " [button, disabled]");
            text.AppendLine(path + parts);
            // Children are collected first; for three siblings named Star the printed paths end in
            // Star, Star#2 and Star#3.
            Transform[] children = Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
            foreach (Transform child in children)
            {
                // A second child of the same name is "Name#2", as paths take it.
                int same = children.Where(c => c.name == child.name).ToList().IndexOf(child);
                Describe(child, path + "/" + child.name + (same > 0 ? "#" + (same + 1) : string.Empty), text);
            }
        }
    }
}
