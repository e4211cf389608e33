// Scene 0, the menu, built as its scene file would have it: the kept managers (__Settings__,
// Audio_Manager, _Music_Controller_, _Vis_Manager_Controller_), the camera, the moving menu background,
// the splash, the shared music list, the menu canvas (Scene0Canvas.cs) and the scenery.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

namespace Host
{
    public static partial class Scene0
    {
        // The fonts of the three scripts the texts use (placeholders).
        static Font latin, cjk, korean;

        public static void Build()
        {
            latin = new Font("latin"); cjk = new Font("cjk"); korean = new Font("korean");
            // __Settings__ first: Lang_Manager's Awake must run before any Language_assistance's OnEnable.
            AdMOB admob = Settings();
            Music_Controller music = Audio();
            Camera();
            Transform back = Background();
            Splash_Screen splash = Splash();
            GameObject media = SceneShared.MediaCanvas(out UnityEngine.UI.Button mediaClose);
            Menu(admob, music, splash, media.GetComponent<Media_Android>(), mediaClose);
            Scenery.Menu(back);
        }

        static string LangFile(string code) => Path.Combine(AppContext.BaseDirectory, "data", "lang", code + ".txt");

        static AdMOB Settings()
        {
            GameObject s = Kit.Obj("__Settings__");
            Kit.Add<_Settings>(s, "inactive_mat", Art.Material("inactive"));
            AdMOB admob = Kit.Add<AdMOB>(s);
            Kit.Add<Video_Ads>(s);
            Kit.Add<Game_Center_MANAGER>(s);
            Kit.Add<Analytics_Manager>(s);
            string[] codes = Enum.GetNames(typeof(Lang_Type));
            TextAsset[] texts = codes.Select(c => new TextAsset(File.ReadAllText(LangFile(c))) { name = c }).ToArray();
            Font[] fonts = codes.Select(c => c == "ko" ? korean : c == "jp" || c.StartsWith("ch") ? cjk : latin).ToArray();
            Kit.Add<Lang_Manager>(s, "text_DataBase", texts, "font_DataBase", fonts);
            return admob;
        }

        /// <summary>Audio_Manager (8 effect clips, a pool of 8 sources), the music controller and the visualiser.</summary>
        static Music_Controller Audio()
        {
            GameObject am = Kit.Obj("Audio_Manager");
            Kit.Add<AudioSource>(am);
            string[] names = { "click", "whoosh", "game_over", "move", "gravity", "swap", "hit", "bomb" };
            AudioSource[] pool = Enumerable.Range(0, 8).Select(i => Kit.Add<AudioSource>(Kit.Obj("_a_sources_" + i, am.transform))).ToArray();
            Kit.Add<Audio_Manager>(am, "clips", names.Select(n => Kit.Silent(n, 0.4f)).ToArray(), "_a_sources", pool);

            GameObject mc = Kit.Obj("_Music_Controller_");
            AudioSource a = Kit.Add<AudioSource>(Kit.Obj("a_source", mc.transform));
            AudioSource b = Kit.Add<AudioSource>(Kit.Obj("b_source", mc.transform));
            var fa = Kit.Add<AudioLowPassFilter>(a.gameObject, "enabled", false, "cutoffFrequency", 1000f);
            var fb = Kit.Add<AudioLowPassFilter>(b.gameObject, "enabled", false, "cutoffFrequency", 1000f);
            AudioClip[] clips = { Beat("menu_0", 24, 112, 220), Beat("menu_1", 24, 124, 262), Beat("menu_2", 24, 132, 196) };
            Music_Controller music = Kit.Add<Music_Controller>(mc, "a_source", a, "b_source", b, "filter_a", fa, "filter_b", fb, "clips", clips);

            GameObject vc = Kit.Obj("_Vis_Manager_Controller_");
            Kit.Add<_Vis_Manager_Controller>(vc);
            Kit.Add<VisManager>(Kit.Obj("VisualizerManager", vc.transform), "audioSource", a);
            return music;
        }

        static void Camera()
        {
            GameObject cam = Kit.Obj("Main Camera", null, new Vector3(0, 2, -10));
            cam.tag = "MainCamera";
            Kit.Add<UnityEngine.Camera>(cam, "orthographic", false, "backgroundColor", Color.black);
            Kit.Add<AudioListener>(cam);
            Kit.Add<Music_Effect>(cam);
            Kit.Add<Camera_shake>(cam, "shake_size", new Vector3(0.1f, 0.1f, 0), "time", 0.2f);
        }

        /// <summary>
        /// Two background segments run toward the camera; one that reaches the trigger wall back_end
        /// (layer 4) behind the camera jumps to the pick_point at the far end of the other.
        /// </summary>
        static Transform Background()
        {
            Transform back = Kit.Obj("menu_back").transform;
            GameObject end = Kit.Obj("back_end", back, new Vector3(0, 0, -45));
            end.layer = 4;
            Kit.Add<BoxCollider>(end, "isTrigger", true, "size", new Vector3(200, 200, 1));
            var seg = new GameObject[2];
            var pick = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                seg[i] = Kit.Obj("back_" + i, back, new Vector3(0, 0, 40 * i));
                Kit.Add<MeshRenderer>(seg[i], "sharedMaterial", Art.Material("back_" + i));
                pick[i] = Kit.Obj("pick_point", seg[i].transform, new Vector3(0, 0, 40)).transform;
            }
            for (int i = 0; i < 2; i++)
            {
                var coll = Kit.Add<BoxCollider>(seg[i], "isTrigger", true, "size", new Vector3(20, 20, 38));
                Kit.Add<Menu_Back_Looper>(seg[i], "init_speed", -0.25f, "pick_point", pick[1 - i], "coll", coll);
            }
            return back;
        }

        /// <summary>The splash: logo and background sprites and its sound, which has a beat the
        /// background's tint follows.</summary>
        static Splash_Screen Splash()
        {
            GameObject sp = Kit.Obj("splash", null, new Vector3(0, 2, -5));
            SpriteRenderer backRend = Kit.Add<SpriteRenderer>(Kit.Obj("back_rend", sp.transform, new Vector3(0, 0, 1)),
                "sprite", Art.Sprite("splash_back", 12, 20), "color", new Color(0.6f, 0.6f, 0.6f, 1));
            SpriteRenderer logo = Kit.Add<SpriteRenderer>(Kit.Obj("sp_rend", sp.transform), "sprite", Art.Sprite("logo", 4, 2));
            Kit.Add<AudioSource>(sp, "clip", Beat("splash", 7, 120, 0));
            Splash_Screen splash = Kit.Add<Splash_Screen>(sp, "sp_rend", logo, "back_rend", backRend, "coeff", 1f);
            sp.SetActive(false);
            return splash;
        }

        /// <summary>
        /// A short piece of music: a decaying 55 Hz kick on every beat and, when note is given, a soft
        /// tone on the off-beats (22050 Hz, mono).
        /// </summary>
        static AudioClip Beat(string name, float seconds, float bpm, float note)
        {
            const int rate = 22050;
            int n = (int)(seconds * rate);
            var data = new float[n];
            double beat = 60.0 / bpm;
            for (int i = 0; i < n; i++)
            {
                double t = (double)i / rate, inBeat = t % beat, half = (t + beat / 2) % beat;
                double kick = Math.Exp(-inBeat * 9) * Math.Sin(2 * Math.PI * 55 * inBeat);
                double tone = note > 0 ? Math.Exp(-half * 6) * Math.Sin(2 * Math.PI * note * t) : 0;
                data[i] = (float)(0.7 * kick + 0.25 * tone);
            }
            AudioClip clip = AudioClip.Create(name, n, 1, rate, false);
            clip.SetData(data, 0);
            return clip;
        }
    }
}
