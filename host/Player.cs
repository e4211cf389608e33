// The host's side of the player: Boot registers the two scene builders and loads scene 0, and
// Command runs one typed command (wait, click, choose, press, move, release, tap, screen, show).
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Player
    {
        /// <summary>Starts the game as a fresh process does: saved data from prefs, music under storage.</summary>
        public static void Boot(string prefs, string storage, int seed)
        {
            // Engine.Boot reads the saved data from prefs and takes the seed before any scene
            // exists.
            Engine.Boot(prefs, seed);
            Device.StorageRoot = storage;
            // Both builders are registered before LoadSceneNow(0), so scene 0 finds its builder
            // and a later switch to scene 1 finds its own.
            Engine.RegisterScene(0, Scene0.Build);
            Engine.RegisterScene(1, Scene1.Build);
            Engine.LoadSceneNow(0);
        }

        sealed class BadArguments : Exception { }

        /// <summary>
        /// A and F read the words of the command being run; Command sets this before any call to
        /// them.
        /// </summary>
        static string[] words;
        /// <summary>
        /// Asking past the last word throws BadArguments, which Command reports as a bad-arguments
        /// line instead of a crash.
        /// </summary>
        static string A(int i) => i < words.Length ? words[i] : throw new BadArguments();
        /// <summary>
        /// The invariant culture makes "0.5" parse the same on every machine; "1,5" fails and
        /// becomes BadArguments.
        /// </summary>
        static float F(int i) => float.TryParse(A(i), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : throw new BadArguments();

        public static void Command(string line)
        {
            int hash = line.IndexOf('#');
            // Text after '#' is a comment. A null separator splits on any whitespace, and runs of
            // spaces give no empty words.
            string[] w = words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // An empty or comment-only line does nothing.
            if (w.Length == 0) return;
            try
            {
                switch (w[0])
                {
                    case "wait": Engine.Run(F(1)); break;
                    // The index is optional and defaults to 0. The cast truncates, so "1.7" picks
                    // index 1.
                    case "click": Click(A(1), w.Length > 2 ? (int)F(2) : 0); break;
                    case "choose":
                        // As a tap on an item of the open list: the value, then the list closes.
                        var d = Find<Dropdown>(A(1));
                        // When d is null, Find has already printed the error.
                        if (d != null && !d.IsExpanded) Engine.Print($"error: {A(1)} is not open");
                        else if (d != null) { d.value = (int)F(2); d.Hide(); }
                        // A frame always runs, even after an error, so the frame count per command
                        // stays fixed.
                        Engine.Frame();
                        break;
                    case "press": Pointer.Press(F(1), F(2)); Engine.Frame(); break;
                    case "move": Pointer.Move(F(1), F(2)); Engine.Frame(); break;
                    case "release": Pointer.Release(); Engine.Frame(); break;
                    case "tap":
                        // A tap runs a frame after the press and another after the release, so the
                        // two never land in one frame.
                        Pointer.Press(F(1), F(2)); Engine.Frame();
                        Pointer.Release(); Engine.Frame();
                        break;
                    case "screen": Screen(); break;
                    // A(1) is called only for its check, so "show" with no name is bad arguments.
                    // The name is rejoined with single spaces, so a name with spaces still
                    // matches.
                    case "show": A(1); Show(string.Join(" ", w.Skip(1))); break;
                    default: Engine.Print($"error: unknown command {w[0]}"); break;
                }
            }
            catch (BadArguments)
            {
                // The echoed line keeps its comment part.
                Engine.Print($"error: bad arguments: {line.Trim()}");
            }
            catch (Exception e)
            {
                // An exception inside a listener is logged and the player goes on, as in Unity.
                Engine.LogException(e);
            }
        }

        /// <summary>The active component of type T on the object named name (or a path), else an error line.</summary>
        static T Find<T>(string name) where T : Component
        {
            // The path is matched from its last part upward: "a/b" is a b whose parent is a, and a
            // bare name matches any object of that name.
            string[] parts = name.Split('/');
            // The first match in Live order wins.
            T found = Engine.Live<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && PathMatches(c.transform, parts));
            if (found == null) Engine.Print($"error: no active {typeof(T).Name} named {name}");
            return found;
        }

        static bool PathMatches(Transform t, string[] parts)
        {
            // Ancestors above the first part are free. Running out of parents before the parts run
            // out fails the match.
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        /// <summary>Presses the index-th active Button or Toggle named name; a disabled or non-interactable one refuses.</summary>
        static void Click(string name, int index)
        {
            string[] parts = name.Split('/');
            // The index counts only active Buttons and Toggles on that path, in Live order. An
            // index out of range gives null.
            Selectable s = Engine.Live<Selectable>().Where(c => (c is Button || c is Toggle) && c.gameObject.activeInHierarchy && PathMatches(c.transform, parts)).ElementAtOrDefault(index);
            if (s == null) Engine.Print($"error: no active Button or Toggle named {name} at {index}");
            else if (!s.IsActive() || !s.IsInteractable()) Engine.Print($"error: {name} does not respond");
            else if (s is Button b) b.OnSubmit(null);
            else ((Toggle)s).OnSubmit(null);
            // The frame runs whether or not the click went through.
            Engine.Frame();
        }

        /// <summary>
        /// Up to two decimals with the invariant culture, e.g. (1.5,0,-2.25).
        /// </summary>
        static string V(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##},{2:0.##})", v.x, v.y, v.z);
        static string C(Color c) => string.Format(CultureInfo.InvariantCulture, "({0:0.###},{1:0.###},{2:0.###},{3:0.###})", c.r, c.g, c.b, c.a);

        /// <summary>What a player sees: the texts, and in the game the pieces and the collectors.</summary>
        static void Screen()
        {
            // Text is checked for enabled. TextMesh below is not a Behaviour, so only its object's
            // activity is checked.
            foreach (Text t in Engine.Live<Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy))
                Engine.Print($"text {t.name}: {t.text}");
            foreach (TextMesh t in Engine.Live<TextMesh>().Where(t => t.gameObject.activeInHierarchy))
                Engine.Print($"text {t.name}: {t.text}");
            // Pieces and collectors exist only in scene 1.
            if (Engine.ActiveScene != 1) return;
            Camera cam = Camera.main;
            // A piece whose _3D is hidden is left out. A piece with no _3D counts as shown.
            foreach (Element e in Engine.Live<Element>().Where(e => e.gameObject.activeInHierarchy && (e._3D == null || e._3D.activeSelf)))
            {
                // Screen coordinates print rounded to whole pixels by {2:0}.
                Vector3 p = cam.WorldToScreenPoint(e.transform.position);
                Engine.Print(string.Format(CultureInfo.InvariantCulture, "piece {0} {1} {2:0} {3:0}", e.name, e._color, p.x, p.y));
            }
            foreach (Matcher m in Engine.Live<Matcher>().Where(m => m.gameObject.activeInHierarchy))
                Engine.Print($"collector {m._type} {m.column_index}");
        }

        static void Show(string name)
        {
            // Unlike Find, there is no activity filter here, so inactive objects can be shown;
            // active= reports their state.
            GameObject g = Engine.SceneObjects().FirstOrDefault(o => PathMatches(o.transform, name.Split('/')));
            if (g == null) { Engine.Print($"error: no object named {name}"); return; }
            Transform t = g.transform;
            Engine.Print($"{name} active={g.activeInHierarchy} position={V(t.position)} scale={V(t.localScale)} euler={V(t.eulerAngles)}");
            var r = g.GetComponent<Renderer>();
            // Without a shared material the colour prints as white and Art.Describe is skipped.
            if (r != null) Engine.Print($"  renderer enabled={r.enabled} color={C(r.sharedMaterial != null ? r.sharedMaterial.color : Color.white)}" + (r.sharedMaterial != null ? " " + Art.Describe(r.sharedMaterial) : ""));
            var s = g.GetComponent<SpriteRenderer>();
            if (s != null) Engine.Print($"  sprite color={C(s.color)}");
            var gr = g.GetComponent<Graphic>();
            if (gr != null) Engine.Print($"  graphic enabled={gr.enabled} color={C(gr.color)}");
            var tx = g.GetComponent<Text>();
            if (tx != null) Engine.Print($"  text: {tx.text}");
            var tm = g.GetComponent<TextMesh>();
            if (tm != null) Engine.Print($"  text: {tm.text}");
        }
    }
}
