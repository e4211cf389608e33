// The music-driven scenery of the two backgrounds and the helper scripts that no other builder
// places, built as the scene files would have them: every serialized field set, objects named
// after the field that holds them (list items <field>_<index>). Scene0.Build ends with Scenery.Menu,
// Scene1.Build with Scenery.Game.
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Host
{
    public static class Scenery
    {
        /// <summary>Scene 0: the menu background's reactive decor and the menu-side helpers.</summary>
        public static void Menu(Transform parent)
        {
            Transform root = Kit.Obj("Scenery", parent, new Vector3(0, 0, 40)).transform;

            // Bass lifts a pillar, mids stretch a column, highs spin a disc; bass fades a halo in.
            Kit.Add<Pos_by_Music>(Mesh("Pos_by_Music", root, new Vector3(-6, 0, 0)),
                "pos", Pos._y, "mode", Mode.B, "height", 2f, "min", 0.02f, "max", 100f);
            Kit.Add<Scale_by_Music>(Mesh("Scale_by_Music", root, new Vector3(6, 0, 0)),
                "pos", Pos._y, "mode", Mode.M, "height", 3f, "min", 0.02f, "max", 100f);
            Kit.Add<Rot_by_Music>(Mesh("Rot_by_Music", root, new Vector3(0, 6, 0)),
                "pos", Pos._z, "mode", Mode.H, "height", 10f, "max", 100f, "init_speed", 0.2f, "min", 0.02f);
            GameObject halo = Kit.Obj("Alpha_By_Music", root, new Vector3(0, 0, 5));
            Kit.Add<SpriteRenderer>(halo, "sprite", Art.Sprite("halo", 8, 8), "color", new Color(0.3f, 0.8f, 1f, 0.2f));
            Kit.Add<Alpha_By_Music>(halo, "mode", Mode.B, "alpha", 0.2f, "height", 0.7f, "min", 0f, "max", 100f);

            // Materials driven by the bands: a glow value, the ambient light, a fixed tint and a slow pulse.
            GameObject glow = Mesh("MProperty_by_Music", root, new Vector3(-3, -4, 0), "mat");
            Kit.Add<MProperty_by_Music>(glow, "mat", Shared(glow), "property", "_Glow", "mode", Mode.B, "coeff", 2f);
            GameObject dance = Mesh("light_dance", root, new Vector3(3, -4, 0), "light_mat");
            Kit.Add<light_dance>(dance, "light_mat", Shared(dance), "mode", Mode.M, "coeff", 3f, "min", 0.02f, "max", 100f);
            GameObject tint = Mesh("Mat_Color_Anim", root, new Vector3(-3, 4, 0), "mat");
            Kit.Add<Mat_Color_Anim>(tint, "mat", Shared(tint), "property", "_TintColor", "color", new Color(0.9f, 0.2f, 0.8f, 1f), "ready", true);
            GameObject pulse = Mesh("Mat_color_fade", root, new Vector3(3, 4, 0), "mat");
            Kit.Add<Mat_color_fade>(pulse, "mat", Shared(pulse), "param", "_AmbientPower", "from", 0f, "to", 1f, "duration", 1f);

            // Loudness switches two lamps between their lit and dark colour through one shared material.
            GameObject colorizer = Kit.Obj("Colorizer", root, new Vector3(0, -8, 0));
            Renderer[] lamps = { Mesh("renderer_s_0", colorizer.transform, new Vector3(-1, 0, 0)).GetComponent<Renderer>(),
                                 Mesh("renderer_s_1", colorizer.transform, new Vector3(1, 0, 0)).GetComponent<Renderer>() };
            Kit.Add<Colorizer>(colorizer, "mode", Mode.V, "min", 0.5f, "renderer_s", lamps, "shared_mat", Mat("shared_mat"),
                "mode_s", new[] { Mat_Mode.brighter }, "color_name", new[] { "_EmissionColor" },
                "enabled_color", new Color(0.2f, 1f, 1f, 1f), "disabled_color", new Color(0.05f, 0.05f, 0.1f, 1f),
                "coeff", 0.01f, "max", 100f);

            // Floor tiles rising around a beat centre, and the same on a UI grid.
            GameObject floor = Kit.Obj("Multi_Tiles", root, new Vector3(0, -12, 0));
            Kit.Add<Multi_Tiles>(floor, "tile_trans", Grid("tile_trans", floor.transform, 3, 2f, false), "mode", Mode.B,
                "min", 0.02f, "max", 100f, "inverse", false, "pow_level", 2, "_y", 0f, "coeff", 0.03f,
                "tween_time", 0.3f, "ready_delay", 0.5f, "color_coeff", 2f);
            GameObject canvas = Kit.Obj("Beat_Canvas", root, true);
            Kit.Add<Canvas>(canvas);
            GameObject beat = Kit.Obj("UI_Beat_Tiles", canvas.transform, true);
            Kit.Add<UI_Beat_Tiles>(beat, "tile_trans", Grid("tile_trans", beat.transform, 3, 120f, true), "mode", Mode.V,
                "coeff", 0.0002f, "color_coeff", 2f, "min", 1f, "max", 10000f, "pow_level", 2, "_scale", 1f, "_y", 0f,
                "inverse", false, "tween_time", 0.3f, "ready_delay", 0.5f);

            // A ring of blades that flip on strong bass, and a fan that spins faster with the bass.
            GameObject bit = Kit.Obj("Rotate_Bit", root, new Vector3(-10, 6, 0));
            for (int i = 0; i < 4; i++) Mesh("blade_" + i, bit.transform, new Vector3(i * 1.5f - 2.25f, 0, 0));
            Kit.Add<Rotate_Bit>(bit, "rotate_min", 5f, "_dir", new[] { 1, -1, 1, -1 });
            Kit.Add<Rotator>(Mesh("Rotator", root, new Vector3(10, 6, 0)),
                "coeff", 1000f, "self_speed", 50f, "min", 1f, "max", 1000f, "dir", 1);

            // Helper scripts on the menu side.
            Kit.Add<Free_Rotate>(Mesh("Free_Rotate", root, new Vector3(10, -6, 0)), "_x", 0f, "_y", 1f, "_z", 0f);
            GameObject backdrop = Kit.Obj("sprite_rescale", root, new Vector3(0, 0, 30));
            Kit.Add<SpriteRenderer>(backdrop, "sprite", Art.Sprite("backdrop", 2, 2));
            Kit.Add<sprite_rescale>(backdrop);
            Kit.Add<mesh_scale>(Mesh("mesh_scale", root, new Vector3(-10, -6, 0)), "scale", new Vector2(1.3f, 1.3f));
            Kit.Add<Pos_By_Platform>(Kit.Obj("Pos_By_Platform", root, new Vector3(0, 10, 0)),
                "local_pos_ios", new Vector3(0, 10, 0), "local_pos_android", new Vector3(0, 9, 0));
            Kit.Add<Platform_Specific>(Kit.Obj("ios_game_center", root), "iOS", true, "Android", false);
            Kit.Add<_Local_Settings>(Kit.Obj("_Local_Settings", root),
                "anti_alias_iOS_Iphone5_lower", 0, "anti_alias_iOS_Default", 2, "anti_alias_Android", 2);

            // The loading overlay: Loading_UI shows Canvas_Loading's first child, which stops the
            // background's motion while it is up (Stop_Back).
            GameObject loading = Kit.Obj("Canvas_Loading", null, true);
            Kit.Add<Canvas>(loading);
            Loading_UI load_ui = Kit.Add<Loading_UI>(loading);
            GameObject panel = Kit.Obj("loading_panel", loading.transform, true);
            Kit.Add<Image>(panel, "color", new Color(0, 0, 0, 0.8f));
            Kit.Add<Text>(Kit.Obj("loading_text", panel.transform, true), "text", "...");
            Kit.Add<Stop_Back>(panel, "mono1", Engine.Live<Menu_Back_Looper>().First(),
                "mono2", floor.GetComponent<Multi_Tiles>());
            panel.SetActive(false);

            Kit.Add<Music_Player>(Kit.Obj("Music_Player", root), "mus_control", Engine.Live<Music_Controller>().FirstOrDefault(),
                "load_UI", load_ui, "mixer", new AudioMixerGroup { name = "mixer" });

            // The build's loader: started, it loads the scene after this one.
            GameObject loader = Kit.Obj("Load_Next_Level", root);
            Kit.Add<Load_Next_Level>(loader);
            loader.SetActive(false);
        }

        /// <summary>Scene 1: the game backgrounds' reactive decor and the game-side helpers.</summary>
        public static void Game(Transform parent)
        {
            Transform root = Kit.Obj("Scenery", parent, new Vector3(0, 6, 0)).transform;

            // A staircase of tiles pushed by loudness; a lamp and an arm that flash on the beat; two
            // discs that swap sizes on the bass.
            GameObject steps = Kit.Obj("Tile_Step", root, new Vector3(-14, 0, -8));
            List<Transform> stairs = new List<Transform>();
            for (int i = 0; i < 5; i++) stairs.Add(Mesh("tile_s_" + i, steps.transform, new Vector3(i * 1.2f, 0, 0), "tile").transform);
            Kit.Add<Tile_Step>(steps, "pos", Pos._z, "mode", Mode.B, "_timer", 0.05f, "tile_s", stairs,
                "max_height", 3f, "height", 4f, "delta", 0.5f, "min", 0.02f, "max", 100f);
            Kit.Add<lighter>(Mesh("lighter", root, new Vector3(12, 0, -8)), "coeff_color", 2f, "coeff_scale", 1f, "max", 100f,
                "min_scale", 0.5f, "min", 0f, "mode", Mode.B, "enabled_color", Color.white, "disabled_color", Color.black, "to_scale", 1f);
            GameObject arm = Mesh("arms", root, new Vector3(12, 0, 0));
            arm.transform.localEulerAngles = new Vector3(90, 0, 0);
            Kit.Add<arms>(arm, "mode", Mode.B, "max", 100f, "min", 0.5f, "coeff", 1f,
                "light_rend", Mesh("light_rend", arm.transform, Vector3.zero, "light").GetComponent<Renderer>(), "ready_delay", 0.3f);
            GameObject sc = Kit.Obj("scaler", root, new Vector3(-12, 0, 8));
            Transform a = Mesh("trans_a", sc.transform, new Vector3(-1, 0, 0)).transform, b = Mesh("trans_b", sc.transform, new Vector3(1, 0, 0)).transform;
            b.localScale = Vector3.one * 2f;
            Kit.Add<scaler>(sc, "trans_a", a, "trans_b", b, "mode", Mode.B, "min", 0.1f, "ready_delay", 0.4f, "max", 100f);

            // The camera zone slides into place over a row of impulse tiles (layer 12) and kicks the
            // ones it holds up with the loudness; its border marker (layer 1, 2D) passes the rig and
            // border triggers on the way.
            GameObject row = Kit.Obj("impulse_tiles", root, new Vector3(0, 0, -14));
            for (int i = 0; i < 21; i++)
            {
                GameObject t = Mesh("Tile_Impulse_" + i, row.transform, new Vector3(i - 10, 0, 0));
                t.layer = 12;
                Kit.Add<BoxCollider>(t, "size", new Vector3(0.9f, 0.5f, 0.9f));
                Kit.Add<Tile_Impulse>(t, "force", 5f);
            }
            GameObject zone = Kit.Obj("Camera_Zone", row.transform, new Vector3(-20, 0, 0));
            Kit.Add<BoxCollider>(zone, "isTrigger", true, "size", new Vector3(8, 2, 2));
            Kit.Add<Rigidbody>(zone, "isKinematic", true, "useGravity", false);
            Kit.Add<Camera_Zone>(zone, "min", 50f, "max", 100f, "x_pos", 0f, "mode", Mode.V, "random", 20, "dir", 1,
                "force", 0.1f, "time", 0.2f);
            GameObject marker = Kit.Obj("border_col", zone.transform);
            marker.layer = 1;
            Kit.Add<BoxCollider2D>(marker, "size", new Vector2(1, 1));

            // Rigs spawn where the camera's centre ray meets the layer 4 ground, while the music is loud.
            Camera cam = Camera.main;
            Vector3 eye = cam.transform.position, fwd = cam.transform.forward;
            GameObject ground = Kit.Obj("rig_ground", root);
            ground.transform.position = eye + fwd * 90f;
            ground.transform.rotation = cam.transform.rotation;
            ground.layer = 4;
            Kit.Add<BoxCollider>(ground, "isTrigger", true, "size", new Vector3(20, 20, 0.1f));
            GameObject rig = Kit.Prefab(Kit.Obj("rigger_prefab"));
            Mesh("r", rig.transform, Vector3.zero);
            Mesh("l", rig.transform, Vector3.zero);
            GameObject gen = Kit.Obj("Rig_Generator", root, new Vector3(0, 0, 6));
            Rig_Generator rg = Kit.Add<Rig_Generator>(gen, "parent", Kit.Obj("parent", gen.transform).transform, "interval", 0.3f,
                "offset", (eye + fwd * 80f).z, "mode", Mode.B, "min", 0.8f, "max", 100f, "coeff", 0.003f, "rigger_prefab", rig);
            GameObject rt = Kit.Obj("rig_trigger", row.transform, new Vector3(0, 0, 0));
            Kit.Add<BoxCollider2D>(rt, "isTrigger", true, "size", new Vector2(1, 3));
            Kit.Add<rig_trigger>(rt, "rig_gen", rg);
            GameObject bt = Kit.Obj("border_trigger", row.transform, new Vector3(-4, 0, 0));
            Kit.Add<BoxCollider2D>(bt, "isTrigger", true, "size", new Vector2(1, 3));
            Kit.Add<border_trigger>(bt, "target", Kit.Obj("target", root, new Vector3(0, 0, -18)).transform, "destination", 2f,
                "bg", Engine.Live<Back_Manager>().FirstOrDefault());

            // Movers sent across the sky by the manager; the running particles follow the board speed.
            GameObject mover = Kit.Prefab(Kit.Obj("mover_pref"));
            Mesh("body", mover.transform, Vector3.zero);
            Kit.Add<Mover>(mover, "pos", Pos._x);
            Kit.Add<Mover_Manager>(Kit.Obj("Mover_Manager", root, new Vector3(-14, 0, 12)), "coeff", 0.003f, "max", 100f,
                "delay_step", 1f, "delay_globall", 10f, "duration", 10f, "speed", 4f, "mode", Mode.B, "min", 0.001f,
                "world_y", -18f, "mover_pref", mover);
            Kit.Add<Mover>(Mesh("Mover", root, new Vector3(-14, 0, 14)), "pos", Pos._x);
            GameObject run = Kit.Obj("Running_Particles", root, new Vector3(0, 0, 14));
            ParticleSystem ps = Kit.Add<ParticleSystem>(Kit.Obj("p_sys", run.transform), "startSpeed", 30f, "emissionRate", 10f);
            Kit.Add<Running_Particles>(run, "p_sys", ps);

            // Helper scripts on the game side.
            GameObject spin = Mesh("Visible_Trigger", root, new Vector3(8, 0, 14));
            free_rotate fr = Kit.Add<free_rotate>(spin, "speed", 90f, "x", 0, "y", 0, "z", 1);
            Kit.Add<Visible_Trigger>(spin, "mono_s", new MonoBehaviour[] { fr });
            GameObject digits = Kit.Obj("sprite_text", root, new Vector3(0, 0, 18));
            GameObject digit = Kit.Prefab(Kit.Obj("pref"));
            Kit.Add<SpriteRenderer>(digit);
            Kit.Add<sprite_text>(digits, "container", Kit.Obj("container", digits.transform).transform, "centering", true,
                "transparent", false, "_scale", true, "_color", new Vector3(1, 1, 1),
                "numbers", Enumerable.Range(0, 10).Select(i => Art.Sprite("numbers_" + i, 1.5f, 2f)).ToArray(), "pref", digit);
            GameObject up = Kit.Obj("Text_Up", root, new Vector3(0, 0, 20));
            Kit.Add<TextMesh>(up);
            Kit.Add<Text_Up>(up, "words", new[] { "GO!", "BEAT!", "READY!" });
            GameObject fps = Kit.Obj("FPS_Canvas", null, true);
            Kit.Add<Canvas>(fps);
            Text spare = UIText("_text_3", fps.transform);
            spare.enabled = false;   // a spare line FPSDisplay never writes
            Kit.Add<FPSDisplay>(fps, "_text", UIText("_text", fps.transform), "_text_2", UIText("_text_2", fps.transform), "_text_3", spare);
        }

        static Material Mat(string name) => Art.Material(name);

        static Material Shared(GameObject g) => g.GetComponent<Renderer>().sharedMaterial;

        /// <summary>A 3D object with a MeshRenderer (and its own material when matName is given).</summary>
        static GameObject Mesh(string name, Transform parent, Vector3 localPosition, string matName = null)
        {
            GameObject g = Kit.Obj(name, parent, localPosition);
            Kit.Add<MeshRenderer>(g, "sharedMaterial", Art.Material(matName ?? name));
            return g;
        }

        /// <summary>n x n tiles named field_index, 3D meshes or UI images, centred on the parent.</summary>
        static List<Transform> Grid(string field, Transform parent, int n, float step, bool ui)
        {
            var list = new List<Transform>();
            for (int i = 0; i < n * n; i++)
            {
                var p = new Vector3((i % n - (n - 1) / 2f) * step, ui ? (i / n - (n - 1) / 2f) * step : 0, ui ? 0 : (i / n - (n - 1) / 2f) * step);
                GameObject g;
                if (ui)
                {
                    g = Kit.Obj(field + "_" + i, parent, p, true);
                    Kit.Add<Image>(g, "color", new Color(0.2f, 0.6f, 1f, 0.6f));
                }
                else g = Mesh(field + "_" + i, parent, p, "tile");
                list.Add(g.transform);
            }
            return list;
        }

        static Text UIText(string name, Transform parent)
        {
            GameObject g = Kit.Obj(name, parent, true);
            return Kit.Add<Text>(g);
        }
    }
}
