// The game scene's jobs J8-J19, played through Player.Boot and the scenes as the program joins them:
// the menu's play and GO start a round in the saved mode, and the host's input (press/move/release/tap,
// click, wait, screen) plays it. Plus the rules the jobs rest on (combo bands, Spawn_Order's pool and
// hazard spacing, the skin weights).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class GameTests
{
    // ------------------------------------------------------------------ helpers

    static readonly string[] StateKeys = { "classic_state", "shoot_state", "madness_state", "barrier_state", "throwt_state", "teleport_state", "scenario_state" };

    /// <summary>A returning player (language chosen on the first launch) with the mode unlocked and
    /// chosen in the saved data starts the game from the menu: play, then GO.</summary>
    static Play Start(Mode_Type mode, bool tutorialDone = true, int seed = 1)
    {
        Play p = new Play(seed: seed).Launch((StateKeys[(int)mode], 1), ("selected_mode", (int)mode), ("tutor_count", tutorialDone ? 2 : 0)).Relaunch(seed);
        for (int i = 0; i < 20 && !p.Screen().Contains("text play_text"); i++) p.Do("wait 0.5");
        string s = p.Do("click play\nwait 1\nclick go\nwait 0.5");
        Assert.Contains("Scene 1 loaded", s);
        return p;
    }

    static T Field<T>(object o, string name) => (T)Host.Kit.Get(o, name);

    // ------------------------------------------------------------------ J8-J19

    [Fact]
    public void J8_Classic_drag_scores_combos_swap_gravity_slow_then_grey_ends()
    {
        Play p = Start(Mode_Type.classic, seed: 4);
        View v = p.Look();
        Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { "pink", "green", "blue", "yellow" }.Select(c => v.Lanes[c]));
        Assert.NotEmpty(v.Pieces);
        Assert.All(v.Pieces, q => Assert.True(q.y < 960, "pieces start at the edge opposite the collectors"));
        var first = v.Pieces[0];                                  // a quick swipe inside a lane hops one lane
        int from = Play.LaneOf(first.x), to = from < 3 ? from + 1 : from - 1;
        p.Do($"press {first.x} {first.y}\nmove {first.x + (to - from) * 60} {first.y}\nrelease");
        Assert.Contains(p.Look().Pieces, q => Play.LaneOf(q.x) == to && q.y > first.y && q.y < first.y + 200);   // (boosted if it is its lane)

        int moves = p.Drive(30);
        View mid = p.Look();
        Assert.False(mid.Over);
        Assert.True(mid.Score > moves, $"combos add to the score: {mid.Score} for {moves} moves");
        Assert.NotEqual(new[] { 0, 1, 2, 3 }, new[] { "pink", "green", "blue", "yellow" }.Select(c => mid.Lanes[c]));   // swapped at 25 s

        Assert.Contains("position=(0,0,7.5)", p.Do("show m_parent"));
        p.Drive(20);                                             // gravity flips at 40 s, slow motion at 45 s
        Assert.Contains("position=(0,0,-7.5)", p.Do("show m_parent"));
        Assert.Contains("position=(0,0,-0.7)", p.Do("show slow_motion"));
        Assert.True(Game_Manager.global_speed > 4.5f, "speed grows from 3");

        p.Drive(30, until: x => x.Pieces.Any(q => q.colour == "grey" && q.y > 300 && q.y < 1600));
        View g = p.Look();
        var grey = g.Pieces.First(q => q.colour == "grey");
        p.Do($"tap {grey.x} {grey.y}\nwait 1.6");
        Assert.True(p.Look().Over);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J9_Madness_round()
    {
        Play p = Start(Mode_Type.madness);
        Assert.Contains("madness_effect active=True", p.Do("show madness_effect"));
        p.Drive(15);
        Assert.True(p.Look().Score > 0);
        View v = p.WaitOver();                     // left alone, a piece reaches the wrong collector
        Assert.True(v.Over);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J10_Shoot_tap_to_shoot_bomb_and_laser_line()
    {
        Play p = Start(Mode_Type.shoot, seed: 3);
        Assert.Contains("laser_effect active=True", p.Do("wait 1\nshow laser_effect"));
        p.Drive(40, tapMode: true, until: x => x.Pieces.Any(q => q.colour == "bomb" && q.y > 300 && q.y < 1700));
        View v = p.Look();
        int before = v.Score;
        Assert.True(before > 0);
        var bomb = v.Pieces.First(q => q.colour == "bomb");
        p.Do($"tap {bomb.x} {bomb.y}\nwait 0.5");
        Assert.True(p.Look().Score >= before + 1);
        Assert.True(p.WaitOver().Over);            // a coloured piece reaches the laser line
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J11_Barrier_round_ends_on_the_wall()
    {
        Play p = Start(Mode_Type.barrier);
        string a = p.Do("wait 1\nshow barrier_a");
        Assert.Contains("active=True", a);
        Assert.Contains("scale=(0.4,0.4,1)", a);
        var pos = a.Split("position=(")[1].Split(')')[0].Split(',').Select(Play.F).ToArray();
        Vector3 wall = Camera.main.WorldToScreenPoint(new Vector3(pos[0], 0, pos[2]));
        View v = p.Look();
        var below = v.Pieces.Where(q => q.y < wall.y - 150 && q.colour != "grey").OrderBy(q => q.y).Last();
        Element el = Engine.Live<Element>().First(e =>
            Vector3.Distance(Camera.main.WorldToScreenPoint(e.transform.position), new Vector3(below.x, below.y, 20)) < 3);
        p.Drag(below.x, below.y, Play.LaneOf(wall.x));
        Vector3 last = el.transform.position;
        for (int i = 0; i < 100 && Game_Manager.game_ready; i++) { p.Do("wait 0.05"); if (el) last = el.transform.position; }
        Assert.True(Math.Abs(last.x - pos[0]) < 0.01f && Math.Abs(last.z - pos[2]) < 1.5f, $"the round ended on the wall, piece at {last}");
        Assert.True(p.WaitOver(3).Over);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J12_Catcher_slice_a_thrown_piece()
    {
        Play p = Start(Mode_Type.catcher);
        p.Do("wait 2");                           // sliced as the first thrown pieces fall back
        var q = p.Look().Pieces.First(x => x.colour != "grey" && x.colour != "bomb");
        p.Do($"tap {q.x} {q.y}\nwait 0.2");
        Assert.Equal(1, p.Look().Score);
        Assert.True(p.WaitOver().Over);            // an unsliced one lands on the laser; the sliced one goes with the board
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J13_Teleport_moves_a_piece_to_the_other_portal()
    {
        Play p = Start(Mode_Type.teleport);
        p.Do("wait 1");
        Vector3 ta = GameObject.Find("teleport_a").transform.position, tb = GameObject.Find("teleport_b").transform.position;
        Vector3 sa = Camera.main.WorldToScreenPoint(ta);
        int laneA = Play.LaneOf(sa.x);
        // A piece whose collector is in portal A's lane, still above the portal: the player leaves it
        // there (or drags it there) and it comes out of portal B.
        Func<View, (string colour, float x, float y)> pick = v => v.Pieces.FirstOrDefault(q =>
            v.Lanes.TryGetValue(q.colour, out int l) && l == laneA && q.y > sa.y + 150 && q.y < sa.y + 700);
        p.Drive(20, until: v => pick(v).colour != null);
        var piece = pick(p.Look());
        Element el = Engine.Live<Element>().First(e =>
            Vector3.Distance(Camera.main.WorldToScreenPoint(e.transform.position), new Vector3(piece.x, piece.y, 20)) < 3);
        p.Drag(piece.x, piece.y, laneA);
        bool passed = false;
        p.Drive(8, until: _ => passed |= el && Math.Abs(el.transform.position.x - tb.x) < 0.01f);
        Assert.True(passed, "the piece came out of the other portal");
        Assert.True(p.WaitOver().Over);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J14_Infinite_switches_mode_and_shares_best()
    {
        Play p = Start(Mode_Type.scenario, seed: 22);   // a seed whose switch once kept the running mode
        Mode_Type first = Game_Manager._mode;
        p.Do("click pause\nwait 40\nclick play");                  // paused past the switch time,
        p.Do("wait 2\nclick pause\nwait 1\nclick play");            // and paused in the switch
        p.Drive(10, until: x => Game_Manager._mode != first);
        Assert.NotEqual(first, Game_Manager._mode);
        p.Drive(1.2f);
        int waves = Game_Manager.wave_count;
        p.Drive(6);
        Assert.InRange(Game_Manager.wave_count - waves, 1, 6 / Game_Manager.spawn_time + 1);   // one spawn chain
        p.Drive(3);
        View v = p.WaitOver(40);
        Assert.True(v.Over);
        Assert.Equal(v.Texts["current"], v.Texts["best_g"]);
        Assert.Equal(int.Parse(v.Texts["current"]), PlayerPrefs.GetInt("high_mix"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J15_Tutorial_piece_on_the_first_runs()
    {
        Play p = Start(Mode_Type.classic, tutorialDone: false);
        p.Do("wait 3");
        View v = p.Look();
        var t = Assert.Single(v.Pieces);
        Assert.Equal("green", t.colour);
        Assert.Equal(0, Play.LaneOf(t.x));
        p.Do("wait 1");
        Assert.Equal(t.y, Assert.Single(p.Look().Pieces).y);   // it waits for the player
        p.Drag(t.x, t.y, 1);
        p.Do("wait 3");
        v = p.Look();
        Assert.Equal(1, v.Score);
        Assert.Contains(v.Pieces, q => q.colour != "green" || Play.LaneOf(q.x) != 0);
        Assert.True(p.WaitOver().Over);
        p.Do("wait 0.5\nclick Go\nwait 3");                    // second counted run: tutorial again
        Assert.Equal("green", Assert.Single(p.Look().Pieces).colour);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J16_Pause_and_resume()
    {
        Play p = Start(Mode_Type.classic);
        p.Do("wait 1");
        string s = p.Do("click pause\nwait 2\nscreen");
        Assert.Contains("text best_p: 0", s);
        Assert.DoesNotContain("text score_txt", s);
        var still = p.Look().Pieces;
        p.Do("wait 2");
        Assert.Equal(still, p.Look().Pieces);
        Assert.Equal(0f, Game_Manager.global_speed);
        p.Do("click play\nwait 1");
        View v = p.Look();
        Assert.True(v.Texts.ContainsKey("score_txt"));
        Assert.NotEqual(still, v.Pieces);
        p.Do("click pause\nwait 0.1\nclick play");             // back within one speed-up step (0.5 s)
        float speed = Game_Manager.global_speed;
        p.Do("wait 2");
        Assert.InRange(Game_Manager.global_speed - speed, 0.1f, 0.2f);   // four steps of speed_step / 3, not eight
        float fast = 0;                                             // paused in the swap warning (speed 3 for 2.5 s)
        p.Drive(30, until: x => (fast = Math.Max(fast, Game_Manager.global_speed)) - Game_Manager.global_speed > 1);
        p.Do("click pause\nwait 3");
        Assert.Equal(0f, Game_Manager.global_speed);
        p.Do("click play");
        Assert.True(Game_Manager.global_speed >= fast, $"{Game_Manager.global_speed} after the swap, {fast} before");
        p.Do("click pause\nwait 0.5\nclick menu_pause\nwait 0.5");
        Assert.Equal(1f, AudioListener.volume);   // the pause's half volume does not follow to the menu
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J17_Game_over_menu_best_saved_and_fifth_interstitial()
    {
        Play p = Start(Mode_Type.classic, seed: 3);
        p.Drive(8);
        View v = p.Look();
        int score = v.Score;
        Assert.True(score > 0);
        for (int i = 0; i < 30 && !v.Pieces.Any(x => v.Lanes.TryGetValue(x.colour, out int l) && l != Play.LaneOf(x.x) && x.y < 1000); i++) { p.Do("wait 0.1"); v = p.Look(); }
        var q = v.Pieces.First(x => v.Lanes.TryGetValue(x.colour, out int l) && l != Play.LaneOf(x.x) && x.y < 1000);
        int wrong = Enumerable.Range(0, 4).First(l => l != Play.LaneOf(q.x) && l != v.Lanes[q.colour]);
        p.Drag(q.x, q.y, wrong);
        string s = "";
        for (int i = 0; i < 80 && !s.Contains("score_by_cont"); i++) s += p.Do("wait 0.05");   // the game over event
        s += p.Do("wait 1.2");
        Assert.False(p.Look().Over);
        s += p.Do("wait 0.4");
        v = p.Look();
        Assert.True(v.Over);
        Assert.Equal(v.Texts["current"], v.Texts["best_g"]);
        Assert.Equal(int.Parse(v.Texts["current"]), PlayerPrefs.GetInt("high_classic"));
        Assert.Contains("Google Play: submitted score " + v.Texts["current"] + " to leaderboard_classic", s);
        Assert.Equal(50 - int.Parse(v.Texts["current"]), int.Parse(v.Texts["unlock_score_text"]));   // skin progress

        int from = Engine.Printed.Count;
        for (int game = 2; game <= 5; game++) { p.Do("click Go\nwait 0.5"); Assert.True(p.WaitOver().Over); }
        Assert.Single(Engine.Printed.Skip(from), l => l.StartsWith("AdMob: showing interstitial"));
        Assert.Equal(0, PlayerPrefs.GetInt("inter_count"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J18_Two_continues_then_video_refills()
    {
        Play p = Start(Mode_Type.classic);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(p.WaitOver().Over);
            Assert.Contains("slot" + (i + 1) + "/filled active=True", p.Do("show slot" + (i + 1) + "/filled"));
            p.Do("click Continue\nwait 1");
            Assert.Contains("slot" + (i + 1) + "/filled active=False", p.Do("show slot" + (i + 1) + "/filled"));
            Assert.False(p.Look().Over);
        }
        Assert.True(p.WaitOver().Over);
        Assert.Contains("cont_slots/video active=True", p.Do("show cont_slots/video"));
        Assert.Contains("Unity Ads: showing rewardedVideo", p.Do("click Continue\nwait 0.5"));
        Assert.True(p.Look().Over);
        Assert.Contains("slot1/filled active=True", p.Do("show slot1/filled"));
        p.Do("click Continue\nwait 1");
        Assert.False(p.Look().Over);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J19_Restart_and_back_to_menu()
    {
        Play p = Start(Mode_Type.classic, seed: 3);
        p.Drive(6);
        Assert.True(p.WaitOver().Over);
        p.Do("click Go\nwait 0.5");
        View v = p.Look();
        Assert.False(v.Over);
        Assert.Equal(0, v.Score);
        Assert.True(p.WaitOver().Over);
        string s = p.Do("click menu_gOver\nwait 2\nscreen");
        Assert.Contains("Scene 0 loaded", s);
        Assert.Contains("text play_text", s);
        Assert.Single(Engine.Live<_Settings>());   // the kept settings are not built twice
        Assert.DoesNotContain("AdMob: initialized", s);   // nor started again
        Assert.Empty(Engine.Errors);
    }

    // ------------------------------------------------------------------ rules

    [Fact]
    public void Combo_bands_and_Combo_Check()
    {
        // A drop's z comes from the physics of a round: no player lands three drops at chosen z in both
        // gravity directions, so the bands are fed to the private Combo_Collect directly.
        Start(Mode_Type.classic);
        Game_Manager gm = Engine.Live<Game_Manager>().First();
        MethodInfo collect = typeof(Game_Manager).GetMethod("Combo_Collect", BindingFlags.Instance | BindingFlags.NonPublic);
        int Band(int dir, params float[] zs)
        {
            Game_Manager.global_direction = dir;
            foreach (float z in zs) collect.Invoke(gm, new object[] { z });
            return gm.Combo_Check();
        }
        Assert.Equal(3, Band(1, -5, -6, -4.5f));        // collectors up: three early drops
        Assert.Equal(2, Band(1, -4, 0, 0.3f));
        Assert.Equal(1, Band(1, -5, -5, 1));             // a late drop breaks the band
        Assert.Equal(1, Band(1, -5, -5));                // two are not enough
        Assert.Equal(3, Band(1, -5));                    // ...the third one counts
        Assert.Equal(3, Band(-1, 2, 5, 9));              // collectors down: mirrored bands
        Assert.Equal(2, Band(-1, -3, 0, 1.9f));
        Assert.Equal(1, Band(-1, 5, -4, 5));
    }

    [Fact]
    public void Spawn_pool_weights_and_hazard_spacing()
    {
        Start(Mode_Type.classic);
        Skin_Manager skins = Engine.Live<Skin_Manager>().First();
        List<int> pool = skins.Get_Selected_Indexes(3, 2, 2);
        Assert.Equal(45, pool.Count(i => i == 1));         // one skin selected: 3 x 15/1 copies
        Assert.Equal(2, pool.Count(i => i == 16));
        Assert.Equal(2, pool.Count(i => i == 17));
        var items = Field<Skin_Item[]>(skins, "items");
        items[3].Select(); items[7].Select();
        pool = skins.Get_Selected_Indexes(4, 1, 0);
        Assert.Equal(new[] { 20, 20, 20, 1 }, new[] { 1, 4, 8, 16 }.Select(k => pool.Count(i => i == k)));
        Assert.DoesNotContain(17, pool);

        Spawn_Order order = Engine.Live<Spawn_Order>().First();
        var waves = Enumerable.Range(0, 400).Select(w => order.GET_MODE(w)).ToList();
        Assert.All(waves.Take(15), m => Assert.Equal(1, m));
        var hazards = waves.Select((m, w) => (m, w)).Where(x => x.m >= 16).Select(x => x.w).ToList();
        Assert.NotEmpty(hazards);
        Assert.All(hazards.Zip(hazards.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 3, "hazards at least 3 waves apart"));
        var thrown = Enumerable.Range(0, 400).Select(w => order.GET_MODE_5(w)).Select((m, w) => (m, w)).Where(x => x.m >= 16).Select(x => x.w).ToList();
        Assert.All(thrown.Zip(thrown.Skip(1), (a, b) => b - a), gap => Assert.True(gap >= 20, "catcher hazards 20 waves apart"));
    }
}
