// The menu jobs J1-J7 through scene 0 as a player drives it, and the rules they rest on.
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots its own Play, with a new prefs file and storage folder. The assembly attribute
/// in Play.cs runs tests one at a time, because they read statics such as
/// Music_Controller.instance, Engine.Errors and the PlayerPrefs of the game that is running.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// GameObject.Find returns null when no active object has the name, so this throws then. The
    /// tests use a zero scale to tell that a piece is hidden.
    /// </summary>
    static Vector3 Scale(string name) => GameObject.Find(name).transform.localScale;

    [Fact]
    public void J1_Launch()
    {
        var p = new Play();
        // A bare Play stops at the language choice, so the menu's play text must not show yet.
        string s = p.Do("wait 1\nscreen");
        Assert.Contains("text lang_btns_1_text: Deutsch", s);
        Assert.DoesNotContain("play_text", s);
        // game_opened counts launches, so it is 1 here and 2 after Relaunch.
        Assert.Equal(1, PlayerPrefs.GetInt("game_opened"));
        // Button 1 is German, as the Deutsch label read above shows, and the click saves
        // Lang_Type.de.
        p.Do("click lang_btns_1\nwait 3");
        Assert.Equal((int)Lang_Type.de, PlayerPrefs.GetInt("selected_language"));
        var back = GameObject.Find("splash/back_rend").GetComponent<SpriteRenderer>();
        float brightest = 0;
        // The splash brightness pulses, so one frame could fall on a dark moment. The loop keeps
        // the largest red value seen over 30 frames instead.
        for (int i = 0; i < 30; i++) { Engine.Frame(); brightest = Math.Max(brightest, back.color.r); }
        Assert.True(brightest > 0.7f, "the splash follows the bass");
        Assert.Contains("text play_text: SPIELEN", p.Do("wait 6\nscreen"));
        Music_Controller music = Music_Controller.instance;
        Assert.True(music.a_source.isPlaying);
        Assert.StartsWith("menu_", music.a_source.clip.name);
        // The first clip is kept so the check below can show that the other source plays a
        // different track.
        AudioClip first = music.a_source.clip;
        p.Do("wait 22");   // 7 s before the end the first clip fades out, then the next one plays on the other source
        Assert.True(music.b_source.isPlaying && music.b_source.clip != first && music.a_source.volume == 0 && music.b_source.volume > 0.9f);
        Assert.Empty(Engine.Errors);

        // Relaunch boots on the same folder, so the saved prefs carry over, with seed 2.
        var again = p.Relaunch();
        Assert.Equal(2, PlayerPrefs.GetInt("game_opened"));
        s = again.Do("wait 2\nscreen");
        // A saved language skips the buttons, yet the splash still runs and the menu comes up in
        // German.
        Assert.DoesNotContain("lang_btns", s);
        Assert.NotNull(GameObject.Find("splash"));
        Assert.Contains("text play_text: SPIELEN", again.Do("wait 8\nscreen"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J2_Options()
    {
        var p = new Play().Launch();
        // Both toggles are clicked once, which mutes every effects source and the music.
        p.Do("click options\nwait 1\nclick sound_toggle\nclick music_toggle");
        Assert.True(Audio_Manager.a_sources_static.All(a => a.mute) && Music_Controller.instance.a_source.mute);
        p.Do("click sound_toggle\nclick music_toggle");
        Assert.False(Audio_Manager.a_source.mute || Music_Controller.instance.b_source.mute);
        Assert.Equal(0.7f, Scale("restore_text").x);  // KÄUFE WIEDERHERSTELLEN is long
        Assert.DoesNotContain("item_1", p.Screen());
        // The host refuses a choose command while the list is closed, and prints an error.
        Assert.Contains("error: languages is not open", p.Do("choose languages 2"));
        // This third music_toggle click leaves music off, which is why music_vol is 0 below.
        string s = p.Do("click music_toggle\nclick language_rect\nwait 0.5\nscreen");
        Assert.DoesNotContain("ok_text", s);
        Assert.Contains("text item_1: Deutsch", s);
        // Index 2 is French. Labels switch as soon as it is chosen and the list closes, but the
        // play text only changes after OK.
        s = p.Do("choose languages 2\nwait 0.2\nscreen");
        Assert.Contains("text language_text: LANGUE", s);
        Assert.Contains("text caption: FRANCAIS", s);
        Assert.DoesNotContain("item_1", s);
        s = p.Do("click language_rect\nwait 0.5\nclick ok\nwait 1\nscreen");
        Assert.Contains("text play_text: JOUER", s);
        // The tuple compares the saved language, sound and music settings in a single assertion.
        Assert.Equal((2, 1, 0), (PlayerPrefs.GetInt("selected_language"), PlayerPrefs.GetInt("sound_vol"), PlayerPrefs.GetInt("music_vol")));
        Assert.Empty(Engine.Errors);

        var again = p.Relaunch();
        Assert.Contains("text play_text: JOUER", again.Do("wait 10\nscreen"));
        // Music stays muted on the next launch, so the setting was saved.
        Assert.True(Music_Controller.instance.a_source.mute);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J3_PlayScreen()
    {
        // Launch writes the given prefs before the first frame, as if earlier play had set a
        // classic best of 42.
        var p = new Play().Launch(("high_classic", 42));
        string s = p.Do("click play\nwait 1\nscreen");
        Assert.Contains("text current_mode_text: KLASSISCH", s);
        Assert.Contains("text best_score: 42", s);
        Assert.Equal(Vector3.zero, Scale("go"));    // Intro_Tutor: only the mode box shows
        Assert.Contains("text mode: SCHUSS", p.Do("click current_mode_btn\nwait 1\nscreen"));
        // Without shoot_state, mode 1 is locked, so clicking it opens the unlock info instead of
        // selecting it.
        s = p.Do("click modes_1\nwait 1\nscreen");
        Assert.Contains("text info_score: 150", s);
        Assert.Contains("text info_mode_1: KLASSISCH", s);
        Assert.Contains("text info_mode_2: SCHUSS", s);
        s = p.Do("click close_unlock\nwait 1\nclick current_mode_btn\nwait 1\nclick modes_0\nwait 1\nscreen");
        Assert.Contains("text go_text: LOS", s);
        Assert.Equal(Mode_Type.classic, _Settings.Get_Selected_Mode());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J3_UnlockedInfiniteAndPendingUnlock()
    {
        // The prefs mark modes as unlocked and flag a pending unlock for mode 1.
        var p = new Play().Launch(("scenario_state", 1), ("shoot_state", 1), ("new_attention", 1), ("unlocked_index", 1), ("high_mix", 77));
        p.Do("click play\nwait 1\nclick current_mode_btn\nwait 2");
        // Opening the mode list plays the pending unlock and clears the flag.
        Assert.Equal(0, PlayerPrefs.GetInt("new_attention"));
        Assert.False(GameObject.Find("lock_icons_1").GetComponent<RawImage>().enabled);
        // The lock bar slides away to the right, past x 600, once the mode is unlocked.
        Assert.True(GameObject.Find("modes_1/lock/lock_bar").transform.localPosition.x > 600);
        // modes_6 is the scenario mode, shown as ENDLOS. Picking it enables scenario and saves it
        // as the selected mode.
        Assert.Contains("text current_mode_text: ENDLOS", p.Do("click modes_6\nwait 1\nscreen"));
        Assert.True(_Settings.scenario_enabled);
        Assert.Equal((int)Mode_Type.scenario, PlayerPrefs.GetInt("selected_mode"));

        p = p.Relaunch();                                  // Infinite's best shows on the next launch
        Assert.Contains("text best_score: 77", p.Do("wait 10\nclick play\nwait 1\nscreen"));
        p.Do("click current_mode_btn\nwait 1\nclick modes_0\nwait 1\nclick go\nwait 1");
        // Pressing go copies the selected mode into Game_Manager._mode.
        Assert.Equal((Mode_Type.classic, Mode_Type.classic), (_Settings.Get_Selected_Mode(), Game_Manager._mode));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J4_CustomMusic()
    {
        var p = new Play().Launch();
        p.Song("Night Drive", 12);   // 529244 bytes
        // The one-second song must stay out of the list, while the twelve-second one shows.
        p.Song("tiny", 1);
        p.Do("click play\nwait 1\nclick music\nwait 1");
        // The first OK asks for storage permission, and only the second opens the list.
        Assert.Contains("Permission READ_EXTERNAL_STORAGE requested", p.Do("click ok_music\nwait 1"));
        string s = p.Do("click ok_music\nwait 1.5\nscreen");
        Assert.Contains("text name: Night Drive", s);
        Assert.DoesNotContain("tiny", s);
        for (int i = 0; i < 3; i++)   // closed three times without a pick: no pick is spent
            s = p.Do("click media_close\nwait 1\nscreen\nclick music\nwait 1\nclick ok_music\nwait 1.5");
        Assert.Contains("text music_count: 5/5", s);
        // The list items are clones of a prefab, clicked by the clone's name.
        p.Do("click item_prefab(Clone)\nwait 0.5");
        AudioSource a = Music_Controller.instance.a_source;
        // A length within 0.01 s of 12 shows the WAV was read at its written sample rate.
        Assert.True(a.isPlaying && Math.Abs(a.clip.length - 12) < 0.01f);
        Assert.Equal(0.75f, Audio_Manager.volume_factor);
        s = p.Do("click media_close\nwait 1\nscreen");
        // Closing after a pick spends it, so the count drops from 5 to 4 and is saved.
        Assert.Contains("text music_count: 4/5", s);
        Assert.Contains("text music_name: Night Drive", s);
        Assert.Equal(4, PlayerPrefs.GetInt("music_count"));
        p.Do("wait 4");   // 7 s before the song ends it starts again on the other source, and the two cross-fade
        Assert.True(a.isPlaying && Music_Controller.instance.b_source.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J4_NoPicksLeft_VideoGiftOpensTheList()
    {
        // The player starts this test with no music picks left.
        var p = new Play().Launch(("music_count", 0));
        string s = p.Do("click play\nwait 1\nclick music\nwait 1\nscreen");
        Assert.DoesNotContain("music_slots", s);
        Assert.Contains("text video_text: VIDEO ANSEHEN", s);
        Assert.DoesNotContain("ok_music_text", s);
        s = p.Do("click video\nwait 1\nscreen");
        // The first Unity Ads line must name a video, the ad shown before the list opens.
        Assert.Contains("video", s.Split('\n').First(l => l.StartsWith("Unity Ads")));
        Assert.Contains("text media_title: LIED AUSWÄHLEN", s);
        // Recounting still gives zero: the video opens the list without adding a pick.
        _Settings.Count_Music();
        Assert.Equal(0, _Settings.Get_Music_Count());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J5_OfferOpensAndClosesBack()
    {
        var p = new Play().Launch();
        // The offer covers the menu, so the menu's play text is gone while it shows.
        string s = p.Do("click no_ads\nwait 1\nscreen");
        Assert.Contains("text offer_title: PREMIUM", s);
        Assert.DoesNotContain("play_text", s);
        Assert.Contains("text play_text: SPIELEN", p.Do("click purchase\nclick close_ads\nwait 1\nscreen"));
        // The Unlimited button on the play screen opens the same offer.
        s = p.Do("click play\nwait 1\nclick Unlimited\nwait 1\nscreen");
        Assert.Contains("offer_text", s);
        Assert.DoesNotContain("go_text", s);
        // Closing it returns to the play screen it came from, not to the menu.
        s = p.Do("click close_ads\nwait 1\nscreen");
        Assert.Contains("text go_text: LOS", s);
        Assert.DoesNotContain("offer_title", s);
        Assert.Equal(1, PlayerPrefs.GetInt("ads"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void J6_LinksAndClearData()
    {
        var p = new Play().Launch();
        // Each of the three buttons prints one OpenURL line, in click order.
        string s = p.Do("click rate\nclick our_games\nclick btn_1");
        string[] urls = s.Split('\n').Where(l => l.StartsWith("OpenURL ")).ToArray();
        Assert.Equal(3, urls.Length);
        Assert.StartsWith("OpenURL market://details?id=", urls[0]);
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/developer?id=", urls[1]);
        Assert.StartsWith("OpenURL market://details?id=", urls[2]);
        // Rate and btn_1 both open store pages, but for different apps.
        Assert.NotEqual(urls[0], urls[2]);
        // Clear data removes the saved prefs, so the next launch asks for a language again and
        // shows English as button 0.
        p.Do("click options\nwait 1\nclick clear_data");
        Assert.False(PlayerPrefs.HasKey("firs_time"));
        Assert.Empty(Engine.Errors);
        Assert.Contains("text lang_btns_0_text: English", p.Relaunch().Do("wait 1\nscreen"));
    }

    [Fact]
    public void J7_GoLoadsTheGameInTheChosenMode()
    {
        // shoot_state 1 unlocks mode 1, so modes_1 selects shoot instead of opening its info.
        var p = new Play().Launch(("shoot_state", 1));
        p.Do("click play\nwait 1\nclick current_mode_btn\nwait 1\nclick modes_1\nwait 1");
        Assert.Contains("Scene 1 loaded", p.Do("click go\nwait 1"));
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Equal(Mode_Type.shoot, _Settings.Get_Selected_Mode());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryLanguageHasEveryIdTheMenuAsksFor()
    {
        // Booting makes the Language_assistance components live, so they can be listed.
        new Play();
        // Ids come from every live label's id field plus every Mode_ID name, with duplicates
        // removed.
        string[] ids = Engine.Live<Language_assistance>().Select(l => (string)Host.Kit.Get(l, "id"))
            .Concat(Enum.GetNames(typeof(Mode_ID))).Distinct().ToArray();
        // This checks that the Mode_ID names were really added to the ids.
        Assert.Contains("catcher", ids);
        foreach (Lang_Type lang in Enum.GetValues(typeof(Lang_Type)))
            foreach (string id in ids)
                Assert.False(string.IsNullOrWhiteSpace(Lang_Manager.Get_UI_Text(lang, id)), $"{lang} {id}");
        Assert.Equal("Teletrasporto", Lang_Manager.Get_UI_Text(Lang_Type.it, "teleport"));
        // The expected text is written in Cyrillic letters, so a Latin OK would fail.
        Assert.Equal("ОК", Lang_Manager.Get_UI_Text(Lang_Type.ru, "ok", true));
    }
}
