// Scene 1, the game, built as its scene file would have it: the board (camera, _Game_Manager with
// Game_Manager and Back_Manager, Modes_settings, Spawn_Order, Effect_Manager, SLow_Effects, the collectors
// on Matcher_Parent, the four lanes and their lines, portals and barriers, the backgrounds), the piece
// prefabs (Scene1Pieces.cs) and the UI (Scene1UI.cs). Objects are named after the field that holds them
// (array items <field>_<index>).
//
// Geometry: the camera looks straight down (world -y) on the board at y = 0; screen up is world +z and
// screen right world +x. Lanes run along z at x = -3, -1, 1, 3 (layer 9 colliders under the pieces);
// pieces travel along z between the spawn points (z = -9.5 / +9.5) and the collectors, which sit at
// `up` (z = 7.5) or `down` (z = -7.5) as the gravity says.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using ParticlePlayground;
using UnityStandardAssets.ImageEffects;
using AmplifyBloom;

namespace Host
{
    public static partial class Scene1
    {
        /// <summary>
        /// Lane centres, 2 units apart, so with the 2-wide lane colliders the four lanes tile x
        /// from -4 to 4. Index i is the same lane everywhere: column i, collector i, Colours[i] and
        /// MatcherTypes[i].
        /// </summary>
        public static readonly float[] LaneX = { -3f, -1f, 1f, 3f };
        /// <summary>
        /// Collectors sit at UpZ or DownZ, and pieces spawn at ±SpawnZ, 2 units beyond them. The
        /// collector row itself starts at UpZ.
        /// </summary>
        public const float UpZ = 7.5f, DownZ = -7.5f, SpawnZ = 9.5f;
        /// <summary>
        /// Listed in the same order as MatcherTypes (pink, green, blue, yellow), so Colours[c] is
        /// the colour of collector c and of the pieces of type c.
        /// </summary>
        public static readonly Color[] Colours =
        {
            new Color(1f, 0.25f, 0.65f, 1f),   // pink
            new Color(0.25f, 1f, 0.35f, 1f),   // green
            new Color(0.2f, 0.55f, 1f, 1f),    // blue
            new Color(1f, 0.9f, 0.2f, 1f),     // yellow
        };
        /// <summary>
        /// Shared by the inactive-collector material and the enemy pieces.
        /// </summary>
        static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1f);
        static readonly Color BombColour = new Color(1f, 0.45f, 0.1f, 1f);

        /// <summary>
        /// Builds every object first and wires the references at the end. Each Kit.Set hands over
        /// an existing object, so a new Set line must come after that object has been built.
        /// </summary>
        public static void Build()
        {
            // ---- camera ----
            GameObject camGo = Kit.Obj("Main Camera", null, new Vector3(0, 20, 0));
            camGo.tag = "MainCamera";
            // Rotating 90° about x from the position y = 20 makes the camera look down world -y.
            // Its up vector becomes world +z, which gives the screen-up/+z mapping the lanes rely
            // on.
            camGo.transform.eulerAngles = new Vector3(90, 0, 0);
            // An orthographic size of 10 shows z from -10 to 10. The spawn points at ±9.5 are just
            // inside the view, and the far borders at ±13.5 are outside it.
            Camera cam = Kit.Add<Camera>(camGo, "orthographic", true, "orthographicSize", 10f);
            Kit.Add<BloomOptimized>(camGo);
            Kit.Add<AmplifyBloomEffect>(camGo);
            // Twirl starts disabled. It is handed to BuildEffects so that Effect_Manager holds it.
            Twirl twirl = Kit.Add<Twirl>(camGo);
            twirl.enabled = false;
            // The same Glow_Beat goes to the UI builder and to Modes_settings.
            Glow_Beat glow = Kit.Add<Glow_Beat>(camGo, "mode", Mode.B, "coeff", 0.25f, "min", 0f, "max", 100f, "init_bloom", 0.5f);
            Kit.Add<Camera_shake>(camGo, "shake_size", new Vector3(0.3f, 0.3f, 0f), "time", 0.3f);
            Kit.Add<AudioListener>(camGo);
            Kit.Add<Music_Effect>(camGo);
            // No default clip is given, so the camera clips play only by name.
            Animation camAnim = Anim(camGo, null, Clip("camera_speed_in", 0.6f), Clip("camera_speed_out", 1f));
            GameObject camFade = Sprite("Camera_fade_Anim", camGo.transform, new Color(0, 0, 0, 0));
            // Local +z is the camera's forward, which is world -y. One unit forward puts this
            // overlay at world y = 19, in front of everything else.
            camFade.transform.localPosition = new Vector3(0, 0, 1);
            Animation camFadeAnim = Anim(camFade, null, Clip("skins_fade", 0.5f));

            GameObject fadeTutor = Sprite("fade_tutor", null, new Color(0, 0, 0, 0));
            // Placed at y = 5, above the board and below the camera. It is laid flat by the next
            // line and starts with its renderer off and alpha 0.
            fadeTutor.transform.position = new Vector3(0, 5, 0);
            fadeTutor.transform.eulerAngles = new Vector3(90, 0, 0);
            fadeTutor.GetComponent<SpriteRenderer>().enabled = false;

            // ---- managers ----
            GameObject gmGo = Kit.Obj("_Game_Manager");
            // Game_Manager and Back_Manager share one object. Both are also handed separately to
            // Modes_settings.
            Game_Manager gm = Kit.Add<Game_Manager>(gmGo);
            Back_Manager back = Kit.Add<Back_Manager>(gmGo);
            // A single container object, given to both Game_Manager and Modes_settings.
            Transform elems = Kit.Obj("_Elements_Container").transform;

            GameObject msGo = Kit.Obj("mode_settings");
            Modes_settings ms = Kit.Add<Modes_settings>(msGo);
            Spawn_Order order = Kit.Add<Spawn_Order>(Kit.Obj("order"));
            // Built before the board so that Twirl can be passed in.
            Effect_Manager eff = BuildEffects(twirl);

            // ---- board: up/down points, spawn points, lanes, lines ----
            Transform board = Kit.Obj("Board").transform;
            // up and down are empty markers under Board. Matcher_Parent receives them at the end
            // of Build.
            Transform up = Kit.Obj("up", board, new Vector3(0, 0, UpZ)).transform;
            Transform down = Kit.Obj("down", board, new Vector3(0, 0, DownZ)).transform;
            Transform spawnUp = Kit.Obj("spawn_up_point", board, new Vector3(0, 0, SpawnZ)).transform;
            Transform spawnDown = Kit.Obj("spawn_down_point", board, new Vector3(0, 0, -SpawnZ)).transform;
            var columns = new List<Transform>();
            for (int i = 0; i < 4; i++)
            {
                // Lanes sit at y = -1, below the pieces on layer 9. Each 40-long trigger spans z
                // -20 to 20, past both far borders.
                GameObject lane = Kit.Obj("columns_" + i, board, new Vector3(LaneX[i], -1f, 0));
                lane.layer = 9;
                Kit.Add<BoxCollider>(lane, "isTrigger", true, "size", new Vector3(2f, 0.2f, 40f));
                columns.Add(lane.transform);
            }
            // Three separators for four lanes. Line i sits between lanes i and i+1.
            var lines = new Game_Filed_Line[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject line = Sprite("game_field_lines_" + i, board, new Color(1, 1, 1, 0.15f), 0.08f, 20f);
                // The separator goes at the midpoint of two lane centres: for i = 0, (-3 + -1) / 2
                // = -2. The three lines land at x = -2, 0 and 2, at y = -0.5.
                line.transform.localPosition = new Vector3((LaneX[i] + LaneX[i + 1]) / 2f, -0.5f, 0);
                line.transform.localEulerAngles = new Vector3(90, 0, 0);
                lines[i] = Kit.Add<Game_Filed_Line>(line, "sp_rend", line.GetComponent<SpriteRenderer>(), "ind_1", i, "ind_2", i + 1,
                    "alpha", 1f, "duration", 0.5f);
            }
            // Pieces that leave the board past either end (after a gravity flip, or thrown wide) burst there.
            for (int s = -1; s <= 1; s += 2)
            {
                // z = ±13.5 lies beyond the spawn points (±9.5) and outside the camera's ±10 view.
                // The 30-wide trigger covers every lane.
                GameObject edge = Kit.Obj(s > 0 ? "border_far_up" : "border_far_down", board, new Vector3(0, 0, s * 13.5f));
                Kit.Add<BoxCollider>(edge, "isTrigger", true, "size", new Vector3(30f, 4f, 1f));
                Kit.Add<Border_Collider>(edge);
            }

            // ---- collectors ----
            Matcher_Parent mp = BuildMatchers(out Matcher[] matchers);

            // ---- slow motion zone ----
            GameObject slowGo = Kit.Obj("slow_motion", null, new Vector3(0, 0, -12f));
            Kit.Add<BoxCollider>(slowGo, "isTrigger", true, "size", new Vector3(10f, 3f, 3.6f));
            Anim(slowGo, null, Clip("SLow_Motion", 1f), Clip("SLow_Motion_end", 0.3f));
            Kit.Add<AudioSource>(slowGo, "clip", Kit.Silent("slow_motion", 2f));
            // Three tinted overlays, each the same 10 × 3.6 as the zone's collider footprint, laid
            // flat under the zone.
            var grFade = new SpriteRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject f = Sprite("gr_fade_" + i, slowGo.transform, new Color(0.3f, 0.6f, 1f, 0.3f), 10f, 3.6f);
                f.transform.localEulerAngles = new Vector3(90, 0, 0);
                grFade[i] = f.GetComponent<SpriteRenderer>();
            }
            SLow_Effects slow = Kit.Add<SLow_Effects>(slowGo, "gr_fade", grFade, "g_manager", gm);

            // ---- mode furniture: madness effect, portals, barriers ----
            GameObject madness = Mesh("madness_effect", null, new Vector3(0, -0.8f, 0), new Color(1f, 0.2f, 0.2f, 0.3f));
            // Starts inactive. Modes_settings receives its transform.
            madness.SetActive(false);
            // The first portal is the blue one and the second the orange one.
            teleport ta = Portal("teleport_a", true), tb = Portal("teleport_b", false);
            // Each portal names the other as its target, forming one two-way pair.
            Kit.Set(ta, "target_teleport", tb);
            Kit.Set(tb, "target_teleport", ta);
            // Two barriers, built hidden like the portals. Their transforms go to Modes_settings.
            barrier ba = Barrier("barrier_a"), bb = Barrier("barrier_b");

            // ---- backgrounds ----
            GameObject backsRoot = Kit.Obj("Background", null, new Vector3(0, -90f, 0));
            Transform[] backs = BuildBacks(backsRoot.transform);
            // Back_Manager gets the camera's clip and fade animations, the camera, the Board
            // transform and the six background sets.
            Kit.Set(back, "Camera_Anim", camAnim);
            Kit.Set(back, "Camera_fade_Anim", camFadeAnim);
            Kit.Set(back, "_camera", cam);
            Kit.Set(back, "border", board);
            Kit.Set(back, "backs", backs);

            // ---- pieces and UI ----
            Pieces pieces = BuildPieces();
            UIParts ui = BuildUI(gm, glow);

            // ---- wiring ----
            Kit.Set(ms, "m_parent", mp);
            Kit.Set(ms, "g_manager", gm);
            Kit.Set(ms, "b_manager", back);
            Kit.Set(ms, "elem_container", elems);
            Kit.Set(ms, "effect_manager", eff);
            Kit.Set(ms, "glow_beat", glow);
            Kit.Set(ms, "madness_effect", madness.transform);
            Kit.Set(ms, "teleport_a", ta.transform);
            Kit.Set(ms, "teleport_b", tb.transform);
            Kit.Set(ms, "barrier_a", ba.transform);
            Kit.Set(ms, "barrier_b", bb.transform);
            // Four portal and four barrier positions, one per entry of bar_tel_x.
            Kit.Set(ms, "teleport_y", new[] { -3.5f, -1f, 1.5f, 4f });
            Kit.Set(ms, "barrier_y", new[] { -3f, -1f, 1f, 3f });
            // Cloned, so Modes_settings gets its own array and any change to it leaves LaneX
            // untouched.
            Kit.Set(ms, "bar_tel_x", (float[])LaneX.Clone());
            // Index order as the modes read them: 0 teleport, 1 classic, 2 barrier, 3 shoot, 4 madness, 5 catcher.
            Kit.Set(ms, "fog_colors", new[] { new Color(0.1f, 0.05f, 0.2f), new Color(0.05f, 0.05f, 0.15f), new Color(0.15f, 0.05f, 0.05f),
                new Color(0.05f, 0.15f, 0.1f), new Color(0.2f, 0.02f, 0.1f), new Color(0.02f, 0.1f, 0.2f) });
            // Six camera colours, following the same mode index order as fog_colors.
            Kit.Set(ms, "camera_colors", new[] { new Color(0.08f, 0.03f, 0.15f), new Color(0.03f, 0.03f, 0.1f), new Color(0.1f, 0.03f, 0.03f),
                new Color(0.03f, 0.1f, 0.07f), new Color(0.15f, 0.01f, 0.07f), new Color(0.01f, 0.07f, 0.15f) });
            // Six fog values, again indexed by mode.
            Kit.Set(ms, "fog_values", new[] { 0.02f, 0.015f, 0.02f, 0.025f, 0.03f, 0.02f });

            // Spawn_Order reads the mode settings and the skin manager from the UI.
            Kit.Set(order, "modes", ms);
            Kit.Set(order, "skin_manager", ui.skins);

            Kit.Set(gm, "cam", cam);
            Kit.Set(gm, "m_parent", mp);
            Kit.Set(gm, "eff_manager", eff);
            Kit.Set(gm, "mode_settings", ms);
            Kit.Set(gm, "UI", ui.menu);
            Kit.Set(gm, "back_manager", back);
            Kit.Set(gm, "elems_container", elems);
            Kit.Set(gm, "slow_motion", slow);
            Kit.Set(gm, "order", order);
            Kit.Set(gm, "_matchers", matchers);
            Kit.Set(gm, "columns", columns);
            Kit.Set(gm, "game_field_lines", lines);
            Kit.Set(gm, "spawn_up_point", spawnUp);
            Kit.Set(gm, "spawn_down_point", spawnDown);
            // Set 0 goes under elements_pref. The loop passes set s under elements_pref_(s+1): s =
            // 1 gives elements_pref_2 and s = 14 gives elements_pref_15. This matches the names
            // BuildPieces gives the prefabs.
            Kit.Set(gm, "elements_pref", pieces.sets[0]);
            for (int s = 1; s < 15; s++) Kit.Set(gm, "elements_pref_" + (s + 1), pieces.sets[s]);
            Kit.Set(gm, "elements_pref_enemy", pieces.enemy);
            Kit.Set(gm, "elements_pref_bomb", pieces.bomb);
            Kit.Set(gm, "elem_tutor", pieces.tutor);
            // The up/down markers let Matcher_Parent know both collector positions, UpZ and DownZ.
            Kit.Set(mp, "up", up);
            Kit.Set(mp, "down", down);

            // Runs last, on the background root, after every background set exists.
            Scenery.Game(backsRoot.transform);
        }

        // ------------------------------------------------------------------ effects

        static Effect_Manager BuildEffects(Twirl twirl)
        {
            GameObject go = Kit.Obj("eff_manager");
            // At 12 × 21 the fade covers the full 20-unit visible height and more than the lanes'
            // width.
            GameObject fade = Sprite("fade", go.transform, new Color(0, 0, 0, 0), 12f, 21f);
            GameObject gUp = Sprite("gradient_up", go.transform, new Color(0.4f, 0.2f, 1f, 0.6f), 12f, 4f);
            // The gradients sit near the collector rows at z = ±8, at y = -0.6 below the pieces.
            gUp.transform.position = new Vector3(0, -0.6f, 8f);
            GameObject gDown = Sprite("gradient_down", go.transform, new Color(1f, 0.2f, 0.6f, 0.6f), 12f, 4f);
            gDown.transform.position = new Vector3(0, -0.6f, -8f);
            // A sprite faces along its local z. The 90° x rotation turns all three to face the
            // overhead camera.
            foreach (GameObject g in new[] { fade, gUp, gDown }) g.transform.eulerAngles = new Vector3(90, 0, 0);
            ParticleSystem pSys = Particles("p_system", go.transform);
            GameObject sel = Kit.Obj("selection_particle", go.transform);
            // A one-shot burst: no looping, 0.3 s of emission, particles living 0.5 s.
            ParticleSystem selPs = Kit.Add<ParticleSystem>(sel, "loop", false, "duration", 0.3f, "startLifetime", 0.5f);
            Kit.Add<ParticleSystemRenderer>(sel);
            // The aura starts inactive. Its material is tinted to alpha 0, so it stays invisible
            // until that tint is raised.
            GameObject aura = Mesh("aura", go.transform, new Vector3(0, -0.7f, 0), new Color(1, 1, 1, 0));
            aura.SetActive(false);
            Material auraMat = Art.Material("mat_aura");
            auraMat.SetColor("_TintColor", new Color(1, 1, 1, 0));

            // Besides the scene objects, Effect_Manager receives three prefabs built by the
            // helpers below for it to spawn.
            return Kit.Add<Effect_Manager>(go,
                "twirl", twirl,
                "fade", fade.GetComponent<SpriteRenderer>(),
                "gradient_up", gUp.GetComponent<SpriteRenderer>(),
                "gradient_down", gDown.GetComponent<SpriteRenderer>(),
                "p_system", pSys,
                "Text_Combo", ComboTextPrefab(),
                "Elem_Blow_Particle", BlowParticlePrefab(),
                "Elem_Death_Particle", DeathParticlePrefab(),
                "selection_particle", selPs,
                "aura", aura,
                "mat_aura", auraMat,
                "aura_color", new Color(0.6f, 0.9f, 1f, 1f));
        }

        static GameObject ComboTextPrefab()
        {
            GameObject go = Kit.Obj("Text_Combo");
            // Rotated 90° about x so the text lies flat facing the overhead camera.
            go.transform.eulerAngles = new Vector3(90, 0, 0);
            TextMesh tm = Kit.Add<TextMesh>(go, "text", "COMBO");
            Anim(go, null, Clip("combo_arrow", 1.8f), Clip("combo_arrow_end", 1f));
            Kit.Add<AudioSource>(go, "clip", Kit.Silent("combo", 1f));
            // _text is the TextMesh on the same object. have_audio is paired with the AudioSource
            // added above.
            Kit.Add<Text_Combo>(go, "have_audio", true, "_text", tm);
            return Kit.Prefab(go);
        }

        static GameObject BlowParticlePrefab()
        {
            GameObject go = Kit.Obj("Elem_Blow_Particle");
            // The parent system is non-looping. The child gets looping turned off as well, so the
            // whole burst runs once.
            ParticleSystem parent = Kit.Add<ParticleSystem>(go, "loop", false, "duration", 0.5f, "startLifetime", 1f);
            ParticleSystem child = Particles("ps_child", go.transform);
            child.loop = false;
            Kit.Add<blow_particle_controller>(go, "ps_parent", parent, "ps_child", child);
            return Kit.Prefab(go);
        }

        static GameObject DeathParticlePrefab()
        {
            GameObject go = Kit.Obj("Elem_Death_Particle");
            var ps = new ParticleSystem[3];
            // Three non-looping systems that death_particle_controller receives as one array.
            for (int i = 0; i < 3; i++) { ps[i] = Particles("ps_s_" + i, go.transform); ps[i].loop = false; }
            Kit.Add<death_particle_controller>(go, "ps_s", ps);
            return Kit.Prefab(go);
        }

        // ------------------------------------------------------------------ collectors

        static readonly Color_Type[] MatcherTypes = { Color_Type.pink, Color_Type.green, Color_Type.blue, Color_Type.yellow };

        static Matcher_Parent BuildMatchers(out Matcher[] matchers)
        {
            // The collector row is built at UpZ. Collector i sits at local x = LaneX[i].
            GameObject go = Kit.Obj("m_parent", null, new Vector3(0, 0, UpZ));
            Anim(go, null, Clip("laser_open", 1f));
            // One shared grey material for all four collectors.
            Material inactive = Art.Material("inactive_mat");
            inactive.color = Grey;
            matchers = new Matcher[4];
            var colliders = new Collider[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject m = Kit.Obj("_matchers_" + i, go.transform, new Vector3(LaneX[i], 0, 0));
                // colliders[i] and matchers[i] refer to the same collector, and Matcher_Parent
                // receives both arrays in that order.
                colliders[i] = Kit.Add<BoxCollider>(m, "isTrigger", true, "size", new Vector3(1.6f, 2f, 1f));
                GameObject d3 = Kit.Obj("_3d", m.transform);
                // idle is the default clip. _attention loops, and the others use the default wrap
                // mode.
                Anim(d3, Clip("idle", 1f), Clip("laser_throw", 2.5f), Clip("_attention", 0.5f, WrapMode.Loop), Clip("inner_rotation", 0.8f));
                Mesh("outer", d3.transform, Vector3.zero, Colours[i]);
                Mesh("inner", d3.transform, Vector3.zero, Color.white);
                GameObject laser = Mesh("laser_3d", d3.transform, Vector3.zero, Colours[i]);
                // With its centre at z 8 and a length of 16, the laser trigger spans local z 0 to
                // 16, starting at the collector and running along +z.
                Kit.Add<BoxCollider>(laser, "isTrigger", true, "center", new Vector3(0, 0, 8f), "size", new Vector3(1.4f, 1f, 16f));
                Kit.Add<laser_trigger>(laser);
                GameObject trail = Kit.Obj("trail", m.transform);
                Kit.Add<PigeonCoopToolkit.Effects.Trails.Trail>(trail);
                var death = new ParticleSystem[3];
                // Three non-looping death systems per collector, all under the collector's root.
                for (int k = 0; k < 3; k++) { death[k] = Particles("death_" + k, m.transform); death[k].loop = false; }
                matchers[i] = Kit.Add<Matcher>(m,
                    "_type", MatcherTypes[i],
                    "column_index", i,
                    "_3d", d3,
                    "laser_3d", laser,
                    "aura", Particles("aura", m.transform),
                    "sparkle", Particles("sparkle", m.transform),
                    "collector", Kit.Add<PlaygroundParticlesC>(Kit.Obj("collector", m.transform)),
                    "death", death,
                    "trail", trail,
                    "laser_rend", laser.GetComponent<MeshRenderer>(),
                    "inactive_mat", inactive);
            }

            // Borders sit on both sides of the collector row and move with it: while the gravity flips
            // they sweep the board, bursting the pieces on the way.
            GameObject bUp = Kit.Obj("border_up", go.transform, new Vector3(0, 0, 0.7f));
            BoxCollider cUp = Kit.Add<BoxCollider>(bUp, "isTrigger", true, "size", new Vector3(20f, 2f, 0.6f));
            Kit.Add<Border_Collider>(bUp);
            GameObject bDown = Kit.Obj("border_down", go.transform, new Vector3(0, 0, -0.7f));
            BoxCollider cDown = Kit.Add<BoxCollider>(bDown, "isTrigger", true, "size", new Vector3(20f, 2f, 0.6f));
            Kit.Add<Border_Collider>(bDown);
            // Both borders start disabled.
            cUp.enabled = cDown.enabled = false;
            // The ground under the collectors.
            GameObject ground = Kit.Obj("ground_col", go.transform, new Vector3(0, -2f, 0));
            // The ground is the only collider built here that is not a trigger.
            BoxCollider groundCol = Kit.Add<BoxCollider>(ground, "size", new Vector3(10f, 0.2f, 3f));

            // The laser line that replaces the collectors in shoot and catcher modes.
            GameObject laserFx = Kit.Obj("laser_effect", go.transform);
            Animation laserAnim = Anim(laserFx, Clip("laser_effect", 1f));
            GameObject line = Mesh("laser_line", laserFx.transform, Vector3.zero, new Color(1f, 0.1f, 0.3f, 1f));
            // The 24-wide laser trigger spans every lane.
            Kit.Add<BoxCollider>(line, "isTrigger", true, "size", new Vector3(24f, 2f, 1f));
            Kit.Add<matcher_laser_collider>(line);
            GameObject zone = Kit.Obj("laser_line_zone", laserFx.transform);
            Kit.Add<BoxCollider>(zone, "isTrigger", true, "size", new Vector3(24f, 2f, 5f));
            // The markers sit at x = ±4.2, just outside the outer lanes' edges at ±4.
            Transform left = Mesh("Left", zone.transform, new Vector3(-4.2f, 0, 0), Color.white).transform;
            Transform right = Mesh("Right", zone.transform, new Vector3(4.2f, 0, 0), Color.white).transform;
            Kit.Add<laser_line_zone>(zone, "Left", left, "Right", right, "laser_anim", laserAnim);
            // The whole laser set starts inactive, leaving the four collectors as the active row.
            laserFx.SetActive(false);

            return Kit.Add<Matcher_Parent>(go,
                "matcher_s", matchers,
                "matcher_coll_s", colliders,
                "laser_effect", laserFx,
                "border_up", cUp,
                "border_down", cDown,
                "ground_col", groundCol);
        }

        // ------------------------------------------------------------------ portals and barriers

        static teleport Portal(string name, bool blue)
        {
            GameObject go = Kit.Obj(name);
            // Zero scale plus the inactive state at the end keeps the portal invisible until it is
            // switched on.
            go.transform.localScale = Vector3.zero;
            Kit.Add<BoxCollider>(go, "isTrigger", true, "size", new Vector3(1.4f, 2f, 1.2f));
            Animation anim = Anim(go, null, Clip("teleport_in", 0.3f), Clip("teleport_out", 0.3f));
            // blue selects the colour. The next call passes is_orange as !blue, so exactly one of
            // the two flags is set.
            Color c = blue ? new Color(0.2f, 0.6f, 1f, 1f) : new Color(1f, 0.6f, 0.1f, 1f);
            Transform inner = Mesh("inner_tr", go.transform, Vector3.zero, c).transform;
            Transform outer = Mesh("outer_tr", go.transform, Vector3.zero, c).transform;
            Transform aura = Mesh("aura_tr", go.transform, Vector3.zero, c).transform;
            go.SetActive(false);
            return Kit.Add<teleport>(go, "anim", anim, "inner_tr", inner, "outer_tr", outer, "aura_tr", aura,
                "is_blue", blue, "is_orange", !blue);
        }

        static barrier Barrier(string name)
        {
            GameObject go = Kit.Obj(name);
            go.transform.localScale = Vector3.zero;
            // The 4-wide trigger spans two lanes' width, with the side sprites at x = ±1.5.
            Kit.Add<BoxCollider>(go, "isTrigger", true, "size", new Vector3(4f, 4f, 1f));
            Animation anim = Anim(go, null, Clip("wall_start", 0.5f), Clip("wall_end", 1f));
            GameObject left = Kit.Obj("pos_left", go.transform, new Vector3(-1.5f, 0, 0));
            Kit.Add<SpriteRenderer>(left, "sprite", Art.Sprite("wall_side", 0.5f, 2f));
            GameObject right = Kit.Obj("pos_right", go.transform, new Vector3(1.5f, 0, 0));
            Kit.Add<SpriteRenderer>(right, "sprite", Art.Sprite("wall_side", 0.5f, 2f));
            // The two side positioners are identical except for height, -0.5 on the left and 0.5
            // on the right.
            Pos_by_Music pl = Kit.Add<Pos_by_Music>(left, "pos", Pos._x, "mode", Mode.B, "height", -0.5f, "min", 0f, "max", 100f);
            Pos_by_Music pr = Kit.Add<Pos_by_Music>(right, "pos", Pos._x, "mode", Mode.B, "height", 0.5f, "min", 0f, "max", 100f);
            GameObject blow = Kit.Obj("blow_anim");
            Animation blowAnim = Anim(blow, Clip("barrier_blow", 1f));
            // Like the portals, the barrier is scaled to zero and inactive until used.
            go.SetActive(false);
            return Kit.Add<barrier>(go, "anim", anim, "blow_anim", blowAnim, "pos_left", pl, "pos_right", pr,
                "ps_spark", Particles("ps_spark", go.transform), "ps_area1", Particles("ps_area1", go.transform));
        }

        // ------------------------------------------------------------------ backgrounds

        /// <summary>Six background sets; each has two Looper tiles (children 0 and 1) that leapfrog along z,
        /// and the tower (child 2) that the infinite mode's switch flies through them.</summary>
        static Transform[] BuildBacks(Transform root)
        {
            // L is the tile length. Tiles start at z 0 and -60, and the tower point lies at L/3 =
            // 20.
            const float L = 60f;
            var backs = new Transform[6];
            for (int b = 0; b < 6; b++)
            {
                GameObject set = Kit.Obj("backs_" + b, root);
                var loops = new GameObject[2];
                for (int k = 0; k < 2; k++)
                {
                    // loop_k starts at -k·L, so loop_0 is at 0 and loop_1 at -60.
                    loops[k] = Kit.Obj("loop_" + k, set.transform, new Vector3(0, 0, -k * L));
                    // The tile's red component rises with the set index: 0 for set 0 and 0.5 for
                    // set 5.
                    Mesh("tile", loops[k].transform, Vector3.zero, new Color(0.1f * b, 0.2f, 0.4f, 1f)).transform.localScale = new Vector3(30f, 0.1f, L);
                }
                for (int k = 0; k < 2; k++)
                {
                    // Each tile's pick point lives under the other tile at local -L. For k = 1
                    // that is loop_0's -60, where loop_1 starts. For k = 0 it is loop_1's -60,
                    // which is -120 in set space.
                    Transform pick = Kit.Obj("pick_point", loops[1 - k].transform, new Vector3(0, 0, -L)).transform;
                    Transform tower = Kit.Obj("tower_point", loops[k].transform, new Vector3(0, 0, L / 3f)).transform;
                    // The tile trigger sits at local z 30, the middle of the tile.
                    BoxCollider coll = Kit.Add<BoxCollider>(loops[k], "isTrigger", true, "center", new Vector3(0, 0, L / 2f), "size", new Vector3(2f, 2f, 1f));
                    Kit.Add<Looper>(loops[k], "pos", Pos._z, "init_speed", 1f, "boost_speed", 25f, "pick_point", pick,
                        "tower_point", tower, "coll", coll);
                }
                GameObject towerGo = Mesh("tower", set.transform, new Vector3(0, 0, 20f), new Color(0.8f, 0.8f, 1f, 1f));
                Kit.Add<BoxCollider>(towerGo, "isTrigger", true, "size", new Vector3(2f, 2f, 2f));
                PlaygroundParticlesC prt = Kit.Add<PlaygroundParticlesC>(Kit.Obj("prtcle", towerGo.transform));
                // back_index ties each tower to its set index b. Its boost speed of 25 matches the
                // Loopers'.
                Kit.Add<back_tower>(towerGo, "prtcle", prt, "back_index", b, "boost_speed", 25f);
                // All six sets start inactive.
                set.SetActive(false);
                backs[b] = set.transform;
            }
            // The far end where a tile leapfrogs back (layer 11), and the zone the tower flies out of (layer 4).
            GameObject end = Kit.Obj("looper_end", root, new Vector3(0, 0, 1.5f * L + 0.5f));
            end.layer = 11;
            Kit.Add<BoxCollider>(end, "isTrigger", true, "size", new Vector3(10f, 10f, 1f));
            GameObject zone = Kit.Obj("tower_zone", root, new Vector3(0, 0, 25f));
            zone.layer = 4;
            // Centred at z 25 with a length of 250, the tower zone covers z -100 to 150 on layer
            // 4.
            Kit.Add<BoxCollider>(zone, "isTrigger", true, "size", new Vector3(10f, 8f, 250f));
            return backs;
        }

        // ------------------------------------------------------------------ small builders

        static AnimationClip Clip(string name, float length, WrapMode wrap = WrapMode.Default) =>
            new AnimationClip { name = name, length = length, wrapMode = wrap };

        /// <summary>A legacy Animation with a default clip (may be null) and more clips by name.</summary>
        static Animation Anim(GameObject g, AnimationClip main, params AnimationClip[] clips)
        {
            Animation a = g.AddComponent<Animation>();
            // The default clip is not added by name unless it is also in clips. The matchers' idle
            // is played as the default only.
            if (main != null) a.clip = main;
            // Every extra clip is registered under its own name, so it can be played by that name.
            foreach (AnimationClip c in clips) a.AddClip(c, c.name);
            return a;
        }

        static GameObject Mesh(string name, Transform parent, Vector3 localPosition, Color colour)
        {
            GameObject g = Kit.Obj(name, parent, localPosition);
            // The material comes from Art.Material under the object's own name and is then
            // recoloured before being set as sharedMaterial.
            Material m = Art.Material(name);
            m.color = colour;
            Kit.Add<MeshRenderer>(g, "sharedMaterial", m);
            return g;
        }

        static GameObject Sprite(string name, Transform parent, Color colour, float w = 1f, float h = 1f)
        {
            GameObject g = Kit.Obj(name, parent);
            // The width and height default to 1 and are passed to Art.Sprite along with the name.
            Kit.Add<SpriteRenderer>(g, "sprite", Art.Sprite(name, w, h), "color", colour);
            return g;
        }

        static ParticleSystem Particles(string name, Transform parent)
        {
            GameObject g = Kit.Obj(name, parent);
            // A renderer is added with every system built here.
            ParticleSystem p = Kit.Add<ParticleSystem>(g);
            Kit.Add<ParticleSystemRenderer>(g);
            return p;
        }
    }
}
