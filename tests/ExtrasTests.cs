// J20-J25 through the two scenes as a player meets them (unlocks, skins, in-game panels, analytics,
// music-driven scenery, helpers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a fresh Play, drives it through text commands whose printed output it searches,
/// reads state back through PlayerPrefs, Engine.Live and scene objects, and ends by asserting that
/// Engine.Errors is empty.
/// </summary>
public class ExtrasTests
{
    /// <summary>
    /// Preference pairs that Game appends after the caller's own pairs on every launch; J24 and J25
    /// pass them to Launch directly so they stay on the menu instead of starting a round.
    /// </summary>
    static readonly (string, int)[] Done = { ("tutor_count", 2), ("intro_tutor", 1) };   // the tutorials seen

    /// <summary>The first launch with the tutorials done, then GO into a classic round.</summary>
    static Play Game(params (string key, int value)[] prefs)
    {
        Play p = new Play().Launch(prefs.Concat(Done).ToArray());
        // Commands are newline-separated lines, and Do returns what they printed; checking for the
        // scene load here makes a broken menu flow fail inside the helper rather than in a later,
        // less telling assertion.
        Assert.Contains("Scene 1 loaded", p.Do("click play\nwait 1\nclick go\nwait 1"));
        return p;
    }

    /// <summary>Waits (no input) until the game over menu shows.</summary>
    static string Lose(Play p)
    {
        // Collects the output of every wait, so callers can search analytics lines printed while
        // the round was being lost, not only the final screen.
        string s = "";
        // At most 60 half-second waits, so about 30 s; if Game_Over never appears, the loop still
        // ends and the caller's assertions fail on the returned text.
        for (int i = 0; i < 60 && GameObject.Find("Game_Over") == null; i++) s += p.Do("wait 0.5") + "\n";
        return s + p.Do("wait 0.5\nscreen");
    }

    /// <summary>Picks the song in the music list that `opener` shows (J4 flow), then closes the list.</summary>
    static void PickSong(Play p, string opener, string ok)
    {
        p.Song("Loud");
        // The first confirm must print a request; the second must show the song name, and the item
        // click then picks it.
        Assert.Contains("requested", p.Do($"click {opener}\nwait 1\nclick {ok}\nwait 1"));
        Assert.Contains("text name: Loud", p.Do($"click {ok}\nwait 1.5\nscreen"));
        p.Do("click item_prefab(Clone)\nwait 0.5\nclick media_close\nwait 1");
        // The song is playing and its clip is the 20-second one, checked with a 0.01 tolerance on
        // the float length.
        Assert.True(Music_Controller.instance.a_source.isPlaying && Math.Abs(Music_Controller.instance.a_source.clip.length - 20) < 0.01f);
    }

    /// <summary>`show` of each name every 0.1 s, n times.</summary>
    static Dictionary<string, List<string>> Watch(Play p, int n, params string[] names)
    {
        // One list per name, filled in the order given, so list index i is the sample taken after
        // i + 1 waits.
        var d = names.ToDictionary(k => k, k => new List<string>());
        for (int i = 0; i < n; i++)
        {
            // Time passes before each round of shows; with n = 25 the samples span 2.5 s, one
            // every 0.1 s.
            p.Do("wait 0.1");
            foreach (string k in names) d[k].Add(p.Do("show " + k));
        }
        return d;
    }

    /// <summary>How many different values the pattern's group 1 took in the shows.</summary>
    static int Kinds(List<string> shows, string pattern)
    {
        // Error lines are rejected first, because a missing object would otherwise add one extra
        // distinct value and raise the count.
        Assert.DoesNotContain(shows, s => s.StartsWith("error"));
        // A show that does not match the pattern yields an empty group, which also counts once;
        // for example, captured y values 1.2, 1.5 and 1.2 give 2.
        return shows.Select(s => Regex.Match(s, pattern).Groups[1].Value).Distinct().Count();
    }

    /// <summary>
    /// Each pattern captures one field of a show line: PosY is the second position number, PosZ the
    /// third, ScaleX and ScaleY the first and second scale numbers. Euler captures the whole
    /// rotation triple, so a change on any axis counts, and Alpha captures the last number of the
    /// sprite colour.
    /// </summary>
    const string PosY = @"position=\([-\d.]+,([-\d.]+)", PosZ = @"position=\([-\d.]+,[-\d.]+,([-\d.]+)\)",
        ScaleX = @"scale=\(([-\d.]+)", ScaleY = @"scale=\([-\d.]+,([-\d.]+)", Euler = @"euler=\(([^)]*)\)",
        Alpha = @"sprite color=\([^)]*,([-\d.]+)\)", Ambient = @"_AmbientPower=([-\d.]+)";

    /// <summary>
    /// First throws when no scene object has the name, so a renamed object fails the test at its
    /// lookup.
    /// </summary>
    static GameObject Obj(string name) => Engine.SceneObjects().First(o => o.name == name);

    // ------------------------------------------------------------------ J20-J25

    [Fact]
    public void J20_ScorePastTheThresholdUnlocksTheNextMode()
    {
        Play p = Game();
        Game_Manager gm = Engine.Live<Game_Manager>().Single();
        // Plays for up to 200 steps, stopping as soon as the shoot mode's unlock flag is saved.
        p.Drive(200, until: _ => PlayerPrefs.GetInt("shoot_state") == 1);
        Assert.True(gm.Get_Current_Score() > 150, "the player scored past classic's 150");
        // Right after the unlock, time runs at 0.03 with the music filter on; after the 3.5 s
        // wait, time is back at 1, the filter is off and the banner has gone.
        Assert.Equal(0.03f, Time.timeScale);
        Assert.True(Music_Controller.instance.filter_a.enabled);
        Assert.Contains("text Mode_text: shoot", p.Screen());
        // The tuple compares all three preferences in one assertion, so a failure reports all of
        // them together.
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("shoot_state"), PlayerPrefs.GetInt("new_attention"), PlayerPrefs.GetInt("unlocked_index")));
        Assert.Contains("GameAnalytics: design event mode_unlock:shoot", string.Join("\n", Engine.Printed));
        p.Do("wait 3.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Music_Controller.instance.filter_a.enabled);
        Assert.DoesNotContain("Mode_text", p.Screen());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J21_SkinsCountDownUnlockAndSelect()
    {
        Play p = Game();
        string s = Lose(p);
        // After the first loss, the skin bar shows 50 left to earn, and the third counter reads
        // -30.
        Assert.Contains("text unlock_score_text: 50", s);
        Assert.Contains("text unlock_score_text_3: -30", s);
        s = p.Do("click skin_progress/video\nwait 1\nscreen");
        Assert.Contains("Unity Ads: showing rewardedVideo", s);
        Assert.Contains("text unlock_score_text: 20", s);
        Assert.Contains("text unlock_score_text: 0", p.Do("click skin_progress/video\nwait 3\nscreen"));   // 20 - 30 stops at 0
        Assert.Equal(0, PlayerPrefs.GetInt("skin_item_unlock_5"));

        s = p.Do("click skins\nwait 4\nscreen");
        // Opening the skins screen applies the pending unlock: skin 5 becomes unlocked and
        // selected, the unlock index moves to 2, and the next target is 100.
        Assert.Equal((1, 1, 2, 100), (PlayerPrefs.GetInt("skin_item_unlock_5"), PlayerPrefs.GetInt("skin_item_select_5"),
            PlayerPrefs.GetInt("__index"), PlayerPrefs.GetInt("current_skin_current_score")));
        Assert.Contains("text unlock_score_text: 100", s);
        Assert.Contains("text unlock_score_text_3: -60", s);
        Assert.Contains("GameAnalytics: design event char_unlock:2", s);
        int next = PlayerPrefs.GetInt("current_skin_to_unlock_index");
        // The next skin to unlock is neither 0 nor the newly unlocked 5, and its model under
        // _3D_parent_2 is the one shown.
        Assert.True(next != 0 && next != 5 && Obj("_3D_parent_2").transform.GetChild(next).gameObject.activeSelf);

        p.Do("click items_5\nclick items_0\nclick items_3\nclick items_5\nwait 0.5");   // skin 5 off and on; skin 0 is frozen, skin 3 locked
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("skin_item_select_5"), PlayerPrefs.GetInt("skin_item_select_0"), PlayerPrefs.GetInt("skin_item_select_3")));
        // A selected item is drawn at about 0.87 scale; the precision argument of 2 compares to
        // two decimal places.
        Assert.Equal(0.87f, Obj("items_5").transform.localScale.x, 2);
        p.Do("click close\nwait 0.5\nclick Go\nwait 2");
        p.Drive(90, until: _ => Game_Manager.wave_count > 17 && p.Screen().Contains("piece elements_pref_6_"));   // the first 15 waves use pattern 1
        Assert.Contains("piece elements_pref_6_", p.Screen());

        Lose(p);   // two more unlocks by video (60 and 100 a video); the rate popup shows at the fourth
        p.Do("click skin_progress/video\nwait 1\nclick skin_progress/video\nwait 3\nclick skins\nwait 4\nclick close\nwait 0.5");
        p.Do("click skin_progress/video\nwait 1\nclick skin_progress/video\nwait 1\nclick skin_progress/video\nwait 3\nclick skins\nwait 4");
        // After the further unlocks, the index is 4 and the next target is 500.
        Assert.Equal((4, 500), (PlayerPrefs.GetInt("__index"), PlayerPrefs.GetInt("current_skin_current_score")));
        Assert.True(Obj("Rate").activeInHierarchy);
        // Accepting the rate popup opens the store page, closes the popup and clears show_rate, so
        // it is not offered again.
        Assert.Contains("OpenURL market://details?id=", p.Do("click cool\nwait 1"));
        Assert.False(Obj("Rate").activeInHierarchy);
        Assert.Equal(0, PlayerPrefs.GetInt("show_rate"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J22_InGameMusicLeaderboardAndShare()
    {
        Play p = Game();
        p.Do("click pause\nwait 0.5");
        // The music list is reached from the pause menu here, so PickSong is given that menu's
        // opener button.
        PickSong(p, "music_pause", "ok_music");
        string s = p.Screen();
        // The pause menu now shows the song slot count and the best score for the chosen track.
        Assert.Contains("text music_slot_p: 4/5", s);
        Assert.Contains("text best_p: 0", s);
        Assert.Equal("Loud", Obj("music_track_name").GetComponent<Text>().text);
        p.Do("click play\nwait 0.5");
        // Pressing play on the pause menu must clear the static pause flag that other scripts
        // read.
        Assert.False(In_Game_Menu.is_pause);

        s = Lose(p);
        Assert.Contains("text music_slot_g: 4/5", s);
        Assert.Contains("text music_track_name_g: Loud", s);
        Assert.Contains("Google Play: leaderboards", p.Do("click leader"));
        // The share text needs a message, a store link and an attached image; \S+ accepts any app
        // id.
        Assert.Matches(@"Share: .+: .+ https://play\.google\.com/store/apps/details\?id=\S+ \[image\]", p.Do("click share"));
        p.Do("click music_gOver\nwait 0.5\nclick _close_music\nwait 0.5");
        Assert.Contains("text current: ", p.Screen());   // back on the game over menu
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J23_AnalyticsEventsAndTheNextLaunch()
    {
        Play p = Game();
        string all = string.Join("\n", Engine.Printed);
        Assert.Contains("design event char_unlock:1", all);
        Assert.Contains("design event mode_unlock:classic", all);
        Assert.Contains("design event modes:classic:continue = -1", p.Do("click pause\nwait 0.5\nclick menu_pause\nwait 1"));   // left before a game over
        p.Do("click play\nwait 1\nclick go\nwait 1");
        // The index after score_by_cont counts continues in this round: 0 before any continue, 1
        // after one.
        Assert.Contains("design event modes:classic:score_by_cont:0 = 0", Lose(p));
        p.Do("click Continue\nwait 2");
        Assert.Contains("design event modes:classic:score_by_cont:1 = 0", Lose(p));
        string s = p.Do("click Go\nwait 1");
        // Leaving from the game over with Go reports the continue count, a nonzero time and the
        // score for the finished round.
        Assert.Contains("design event modes:classic:continue = 1", s);
        Assert.Matches(@"design event modes:classic:time = [1-9]", s);
        Assert.Contains("design event modes:classic:score = 0", s);
        Lose(p);
        Assert.Contains("design event modes:classic:continue = 0", p.Do("click menu_gOver\nwait 1"));
        p.Do("click play\nwait 1");
        PickSong(p, "music", "ok_music");

        // Relaunch starts the app again with the saved preferences, so events queued in
        // PlayerPrefs are sent on this start.
        var again = p.Relaunch();
        s = again.Do("wait 1");
        Assert.DoesNotContain("modes:classic", s);   // all sent from the menu already
        Assert.Contains("design event music_choose = 1", s);
        Assert.DoesNotContain("char_unlock", s);
        // The pending music choice is cleared once its event is sent, so a later launch does not
        // send it again.
        Assert.Equal(0, PlayerPrefs.GetInt("music_choose"));
        again.Do("wait 9\nclick play\nwait 1\nclick go\nwait 1");
        Lose(again);   // the app is closed at this game over, so the next launch sends it, once
        s = again.Relaunch(3).Do("wait 1");
        // Exactly one match, so an event stored at the game over is neither lost nor sent twice.
        Assert.Single(Regex.Matches(s, "design event modes:classic:continue = 0"));
        Assert.Matches(@"design event modes:classic:time = [1-9]", s);
        // A further launch sends no classic-mode events, which shows the queue was emptied.
        Assert.DoesNotContain("modes:classic", p.Relaunch(4).Do("wait 1"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J24_SceneryFollowsTheMusic()
    {
        Play p = new Play().Launch(Done);
        p.Do("click play\nwait 1");
        PickSong(p, "music", "ok_music");
        var menu = Watch(p, 25, "Pos_by_Music", "Scale_by_Music", "Rot_by_Music", "Alpha_By_Music", "MProperty_by_Music",
            "light_dance", "Mat_Color_Anim", "Mat_color_fade", "renderer_s_0", "Multi_Tiles/tile_trans_8",
            "UI_Beat_Tiles/tile_trans_8", "blade_0", "Rotator", "back_0");
        // A loudness above 1 means the analysis is reading the playing clip, so a flat scenery
        // below points to the effect scripts, not the audio.
        Assert.True(Music_Effect.packagedData > 1, "the loudness is read");
        Assert.True(Kinds(menu["Pos_by_Music"], PosY) > 3, "bass moves");
        Assert.True(Kinds(menu["Scale_by_Music"], ScaleY) > 3, "mids scale");
        Assert.True(Kinds(menu["Rot_by_Music"], Euler) > 3, "highs turn");
        Assert.True(Kinds(menu["Alpha_By_Music"], Alpha) > 3, "bass fades the halo");
        Assert.True(Kinds(menu["MProperty_by_Music"], @"_Glow=([-\d.]+)") > 3);
        Assert.True(Kinds(menu["light_dance"], Ambient) > 3);
        // The tint is checked only on the first sample, because it is expected to stay set.
        Assert.Contains("_TintColor=(0.9,0.2,0.8,1)", menu["Mat_Color_Anim"][0]);
        Assert.True(Kinds(menu["Mat_color_fade"], Ambient) > 3);
        // Exactly two distinct emission colours across 25 samples: the renderer switches between a
        // lit and a dark value.
        Assert.Equal(2, Kinds(menu["renderer_s_0"], @"_EmissionColor=(\([^)]*\))"));   // lit and dark
        Assert.True(Kinds(menu["Multi_Tiles/tile_trans_8"], PosY) > 2);
        Assert.True(Kinds(menu["UI_Beat_Tiles/tile_trans_8"], ScaleX) > 2);
        Assert.True(Kinds(menu["blade_0"], Euler) > 1, "blades flip on the bass");
        Assert.True(Kinds(menu["Rotator"], Euler) > 3);
        Assert.True(Kinds(menu["back_0"], PosZ) > 3, "the menu background runs");

        // Each 0.05 s tick counts 0.05 s toward ready_delay; after a disable and enable, a stop by
        // name ends the floor's loop.
        Multi_Tiles floor = Engine.Live<Multi_Tiles>().Single();
        // Reads the private field t by reflection and resets it to 0, so the next 0.3 s alone
        // accounts for its value.
        FieldInfo t = typeof(Multi_Tiles).GetField("t", BindingFlags.NonPublic | BindingFlags.Instance);
        t.SetValue(floor, 0f);
        p.Do("wait 0.3");
        Assert.True((float)t.GetValue(floor) > 0.2f, "0.3 s of ticks count 0.3 s");
        floor.enabled = false; floor.enabled = true;
        floor.StopCoroutine("_update");
        string still = p.Do("wait 0.5\nshow Multi_Tiles/tile_trans_8");
        // Two show lines taken 0.5 s apart must be identical once the loop has stopped.
        Assert.Equal(still, p.Do("wait 0.5\nshow Multi_Tiles/tile_trans_8"));   // the floor rests

        Assert.Contains("Scene 1 loaded", p.Do("click go\nwait 1"));
        // In the game scene, the picked 20 s song is still the clip, compared to two decimal
        // places.
        Assert.Equal(20f, Music_Controller.instance.a_source.clip.length, 2);
        var game = Watch(p, 25, "Tile_Step/tile_s_0", "lighter", "arms", "trans_a", "Tile_Impulse_8", "Tile_Impulse_9", "Tile_Impulse_10");
        Assert.True(Kinds(game["Tile_Step/tile_s_0"], PosZ) > 3, "loudness pushes the stairs");
        Assert.True(Kinds(game["lighter"], ScaleX) > 3 && Kinds(game["lighter"], Ambient) > 3);
        Assert.True(Kinds(game["arms"], Euler) > 3, "the arm swings on the beat");
        Assert.True(Kinds(game["trans_a"], ScaleX) > 1, "the discs swap sizes");
        Assert.True(new[] { 8, 9, 10 }.Sum(i => Kinds(game["Tile_Impulse_" + i], PosY)) > 3, "the camera zone kicks its tiles");
        // The target's local position moved to (0, 2, 0) because border_col crossed
        // border_trigger.
        Assert.Equal(new Vector3(0, 2, 0), Obj("target").transform.localPosition);   // border_col crossed border_trigger
        Assert.True(Obj("parent").transform.childCount > 0, "rigs spawned on the layer 4 ground");
        Assert.True(Engine.Live<rig_trigger>().Single() != null && Engine.Live<Rig_Generator>().Single().generate);
        ParticleSystem run = Obj("p_sys").GetComponent<ParticleSystem>();
        var speeds = new HashSet<float>();
        // Five samples taken 0.1 s apart; more than one distinct speed shows that startSpeed is
        // updated while running.
        for (int i = 0; i < 5; i++) { p.Do("wait 0.1"); speeds.Add(run.startSpeed); }
        Assert.True(speeds.Count > 1 && speeds.Min() >= 30 + Back_Manager.speed, "the running particles follow the board speed");

        // The background loopers run; the infinite mode's switch boosts the tower out through layer 4.
        Transform set = Engine.Live<Back_Manager>().Single().transform;
        // Only an active looper is taken, because inactive copies in the scene would never move.
        Looper loop = Engine.Live<Looper>().First(l => l.gameObject.activeInHierarchy);
        float z = loop.transform.position.z;
        p.Do("wait 1");
        Assert.NotEqual(z, loop.transform.position.z);
        Engine.Live<Back_Manager>().Single().Boost();
        back_tower tower = Engine.Live<back_tower>().First(t => t.gameObject.activeInHierarchy);
        z = tower.transform.position.z;
        p.Do("wait 0.2");
        // After Boost, the tower gains more than 3 units of z in 0.2 s.
        Assert.True(tower.transform.position.z - z > 3, "the tower flies");
        p.Do("wait 10");
        // Ten seconds later, the tower has been switched off.
        Assert.False(tower.gameObject.activeSelf);
        Assert.Contains(Engine.Live<Mover>(), m => m.transform.position.x > -13);   // movers cross the sky on the music
        Tile_Impulse kick = Obj("Tile_Impulse_0").GetComponent<Tile_Impulse>();
        // With these arguments the kick lasts 2.5 s in all, so it is still busy at 1.6 s and ready
        // again at 2.6 s.
        kick.AddImpulse(2f, 1f);   // up for 1 s, back for 1 s, then 0.5 s
        p.Do("wait 1.6");
        Assert.False(kick.ready, "not ready while the tile returns");
        p.Do("wait 1");
        Assert.True(kick.ready);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J25_Helpers()
    {
        Play p = new Play().Launch(Done);
        // The launch sets the frame rate to 60, sleepTimeout to -1 and antialiasing to 2.
        Assert.Equal((60, -1, 2), (Application.targetFrameRate, Screen.sleepTimeout, QualitySettings.antiAliasing));
        Assert.Contains("active=False", p.Do("show ios_game_center"));
        Assert.Equal(new Vector3(0, 9, 0), Obj("Pos_By_Platform").transform.localPosition);   // the Android place
        Assert.Contains("scale=(2.81,5,0)", p.Do("show sprite_rescale"));   // fills the 5.63 x 10 view
        var spin = Watch(p, 3, "Free_Rotate")["Free_Rotate"];
        // Three samples 0.1 s apart with three different rotations: the object keeps turning.
        Assert.Equal(3, Kinds(spin, Euler));
        mesh_scale ms = Engine.Live<mesh_scale>().Single();
        // Select grows the mesh to 1.3 on x and y, and DeSelect returns it to 1.
        ms.Select();
        Assert.Contains("scale=(1.3,1.3,1)", p.Do("show mesh_scale"));
        ms.DeSelect();
        Assert.Contains("scale=(1,1,1)", p.Do("show mesh_scale"));

        Loading_UI load = Engine.Live<Loading_UI>().Single();
        load.Show_UI();
        // After Show_UI and half a second, the loading overlay text is on screen.
        Assert.Contains("text loading_text: ...", p.Do("wait 0.5\nscreen"));
        string back = p.Do("show back_0");
        Assert.Equal(back, p.Do("wait 0.5\nshow back_0"));   // Stop_Back froze the background under the overlay
        load.Hide_UI();
        Assert.DoesNotContain("loading_text", p.Screen());
        Obj("Load_Next_Level").SetActive(true);   // no scene object starts the build's loader: the test does
        // Activating the loader object is enough to load scene 1 within 0.1 s.
        Assert.Contains("Scene 1 loaded", p.Do("wait 0.1"));

        p.Do("wait 0.5");
        p.Do("wait 1");
        // Both waits pass before the two text objects are read: one shows two digits, the other
        // the antialiasing level.
        Assert.Matches(@"text _text: \d\d", p.Screen());
        Assert.Contains("text _text_2: antialias-2", p.Screen());
        string up = p.Do("show Text_Up");
        Assert.Matches("^Text_Up active=True", up);
        // Assert.Contains with a collection checks that the floating text is one of the three
        // words.
        Assert.Contains(Obj("Text_Up").GetComponent<TextMesh>().text, new[] { "GO!", "BEAT!", "READY!" });
        // Two seconds later the floating text object no longer exists.
        Assert.Contains("error: no object named Text_Up", p.Do("wait 2\nshow Text_Up"));
        var text = Engine.Live<sprite_text>().Single();
        // Update_Text(123) builds one sprite child per digit: three children in container, with x
        // at -2, and the middle child shows the sprite for the digit 2.
        text.StartCoroutine(text.Update_Text(123));
        Assert.Contains("scale=(0.75,0.75,1)", p.Do("wait 0.2\nshow sprite_text"));
        Transform container = Obj("container").transform;
        Assert.Equal(3, container.childCount);
        Assert.Equal(-2f, container.localPosition.x);
        Assert.Equal("numbers_2", container.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);

        GameObject vis = Obj("Visible_Trigger");
        // While the renderer counts as visible, two samples differ in rotation. After enabled is
        // set to false, Renderer.UpdateVisibility drops it from the visible set and sends
        // OnBecameInvisible, and then the two samples match.
        Assert.Equal(2, Kinds(Watch(p, 2, "Visible_Trigger")["Visible_Trigger"], Euler));
        vis.GetComponent<MeshRenderer>().enabled = false;
        Assert.Equal(1, Kinds(Watch(p, 2, "Visible_Trigger")["Visible_Trigger"], Euler));
        Assert.Empty(Engine.Errors);
    }
}
