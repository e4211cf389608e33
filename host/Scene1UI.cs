// Scene 1's UI: the canvas `UI` with In_Game_Menu and Unlock_Banner (score, pause button, the pause, game
// over and music panels, Continue_Slots, the rate popup, the fade and the unlock banner), the skins window
// with Skin_Manager and its 15 Skin_Items, and Canvas_ANDROID_MUSIC (SceneShared). Every button here is
// wired in code (In_Game_Menu.Start, Skin_Manager.Start, Skin_Item.Awake), so none is wired by the builder.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene1
    {
        /// <summary>
        /// Holds the two components that BuildUI hands back to the scene build: the in-game menu
        /// and the skin manager.
        /// </summary>
        sealed class UIParts
        {
            public In_Game_Menu menu;
            public Skin_Manager skins;
        }

        /// <summary>
        /// Builds every child object first and adds the In_Game_Menu last, because it takes
        /// references to nearly all of them. Continue_Slots and the menu point at each other, so
        /// the slots get their menu reference only after the menu exists. Game_Over stays active
        /// until everything under it has been added, including the skin progress from BuildSkins
        /// and the mode text's Language_assistance. It is hidden only at the very end.
        /// </summary>
        static UIParts BuildUI(Game_Manager gm, Glow_Beat glow)
        {
            // The media canvas is built first so the menu can receive its Media_Android component
            // and the panel's close button.
            GameObject media = SceneShared.MediaCanvas(out Button closeMedia);

            GameObject ui = Kit.Obj("UI", null, true);
            Kit.Add<Canvas>(ui);
            Transform u = ui.transform;

            // Positions are anchored coordinates inside the canvas: the score sits at top centre
            // (0, 860) and the pause button to its right at (460, 860).
            Text score = Txt("score_txt", u, new Vector2(0, 860), "0");
            Button pause = Btn("pause", u, new Vector2(460, 860));

            // Pause menu.
            RectTransform pauseMenu = Panel("Pause_Menu", u);
            Button play = Btn("play", pauseMenu, new Vector2(0, 200));
            Button menuPause = Btn("menu_pause", pauseMenu, new Vector2(-200, 0));
            Button musicPause = Btn("music_pause", pauseMenu, new Vector2(200, 0));
            Text musicSlotP = Txt("music_slot_p", pauseMenu, new Vector2(200, -100), "5/5");
            Text bestP = Txt("best_p", pauseMenu, new Vector2(0, 400), "0");
            // The pause panel starts hidden; the menu script is what shows it.
            pauseMenu.gameObject.SetActive(false);

            // Game over menu.
            RectTransform over = Panel("Game_Over", u);
            Button menuOver = Btn("menu_gOver", over, new Vector2(-300, -600));
            Button musicOver = Btn("music_gOver", over, new Vector2(300, -600));
            Button leader = Btn("leader", over, new Vector2(-300, -750));
            Text musicSlotG = Txt("music_slot_g", over, new Vector2(300, -700), "5/5");
            Button go = Btn("Go", over, new Vector2(0, -400));
            Button cont = Btn("Continue", over, new Vector2(0, -200));
            Button share = Btn("share", over, new Vector2(300, -750));
            Text bestG = Txt("best_g", over, new Vector2(0, 500), "0");
            Text current = Txt("current", over, new Vector2(0, 650), "0");
            Text mode = Txt("mode", over, new Vector2(0, 800), "");
            Text mode2 = Txt("mode2", over, new Vector2(0, 760), "");
            Text trackG = Txt("music_track_name_g", over, new Vector2(0, -850), "");
            // The continue slots are built as a child of the game over panel, so they appear and
            // disappear with it.
            Continue_Slots slots = BuildContinueSlots(over);

            // Music panel.
            RectTransform music = Panel("Music", u);
            Text trackName = Txt("music_track_name", music, new Vector2(0, 100), "");
            RectTransform videoRect = Panel("video_rect", music);
            Button video = Btn("video", videoRect, new Vector2(0, -150));
            // Only video_rect is hidden here; counter_rect stays active, and both are under the
            // music panel, which is itself hidden below.
            videoRect.gameObject.SetActive(false);
            RectTransform counterRect = Panel("counter_rect", music);
            Button okMusic = Btn("ok_music", counterRect, new Vector2(0, -300));
            Text slotInfo = Txt("music_slot_info", counterRect, new Vector2(0, -150), "5/5");
            Button closeMusic = Btn("_close_music", music, new Vector2(400, 700));
            music.gameObject.SetActive(false);

            // Rate popup.
            GameObject rate = Panel("Rate", u).gameObject;
            Button cool = Btn("cool", rate.transform, new Vector2(-200, 0));
            Button later = Btn("later", rate.transform, new Vector2(200, 0));
            rate.SetActive(false);

            GameObject fadeGo = Kit.Obj("fade", u, true);
            // A fully transparent black overlay whose RawImage starts disabled, so it draws
            // nothing until the menu uses it.
            RawImage fade = Kit.Add<RawImage>(fadeGo, "color", new Color(0, 0, 0, 0));
            fade.enabled = false;

            // Unlock banner.
            RectTransform banner = Panel("banner_tr", u);
            Animation bannerAnim = Anim(banner.gameObject, Clip("unlock_banner", 1f));
            Text modeText = Txt("Mode_text", banner, new Vector2(0, 50), "");
            Text infoText = Txt("info_text", banner, new Vector2(0, -50), "NEW MODE UNLOCKED");
            banner.gameObject.SetActive(false);

            Skin_Manager skins = BuildSkins(u, over);

            // Each name/value pair names a field of In_Game_Menu and the object built above for
            // it. share_image is a fresh 512x512 texture rather than one taken from the scene.
            In_Game_Menu menu = Kit.Add<In_Game_Menu>(ui,
                "media_android", media.GetComponent<Media_Android>(),
                "Rate", rate, "cool", cool, "later", later,
                "skin_manager", skins, "glow", glow, "cont_slots", slots, "g_manager", gm,
                "Pause_Menu", pauseMenu, "Game_Over", over, "Music", music,
                "score_txt", score, "close_media", closeMedia,
                "pause", pause, "play", play, "menu_pause", menuPause, "music_pause", musicPause,
                "music_slot_p", musicSlotP, "best_p", bestP,
                "menu_gOver", menuOver, "music_gOver", musicOver, "leader", leader, "music_slot_g", musicSlotG,
                "Go", go, "Continue", cont, "share", share, "share_image", new Texture2D(512, 512),
                "best_g", bestG, "current", current, "mode", mode, "mode2", mode2, "music_track_name_g", trackG,
                "ok_music", okMusic, "music_slot_info", slotInfo, "music_track_name", trackName,
                "video", video, "_close_music", closeMusic, "fade", fade,
                "video_rect", videoRect, "counter_rect", counterRect);
            // Set after the menu exists, since the menu itself was just given these slots.
            Kit.Set(slots, "in_menu", menu);
            // What the scene file wired: the mode text's update fills both mode texts with the current mode.
            var modeUpdate = new UnityEvent();
            modeUpdate.AddListener(menu.Current_Mode_Update);
            Kit.Add<Language_assistance>(mode.gameObject, "_text", mode, "id", "mode_title", "OnTextUpdate", modeUpdate);
            // The banner's Animation, panel and two texts go to an Unlock_Banner on the UI root,
            // not on the banner itself.
            Kit.Add<Unlock_Banner>(ui, "anim", bannerAnim, "banner_tr", banner, "Mode_text", modeText, "info_text", infoText);
            // Hidden only now, after BuildSkins and the mode text have added their parts under
            // this panel.
            over.gameObject.SetActive(false);
            return new UIParts { menu = menu, skins = skins };
        }

        /// <summary>
        /// Builds two slots, each with a white "filled" image and its own particle system, plus a
        /// hidden video icon and a transparent, disabled blocker. Continue_Slots is added on the
        /// root with all of these.
        /// </summary>
        static Continue_Slots BuildContinueSlots(Transform over)
        {
            RectTransform root = Panel("cont_slots", over);
            // Placed at (0, -200) inside Game_Over, the same spot as the Continue button.
            root.anchoredPosition = new Vector2(0, -200);
            Transform slot1 = Panel("slot1", root);
            Img("filled", slot1, Color.white);
            Transform slot2 = Panel("slot2", root);
            Img("filled", slot2, Color.white);
            Transform video = Panel("video", root);
            Img("video_icon", video, Color.white);
            video.gameObject.SetActive(false);
            GameObject blockerGo = Kit.Obj("blocker", root, true);
            RawImage blocker = Kit.Add<RawImage>(blockerGo, "color", new Color(0, 0, 0, 0));
            blocker.enabled = false;
            return Kit.Add<Continue_Slots>(root.gameObject,
                "slot1", slot1, "slot2", slot2, "video", video,
                "psys_1", Particles("psys_1", slot1), "psys_2", Particles("psys_2", slot2),
                "anim", Anim(root.gameObject, null, Clip("cont_anim_3", 0.5f)),
                "blocker", blocker);
        }

        /// <summary>The skin progress on the game over panel (remaining score, next skin, skins and video
        /// buttons, blockers) and the skins window with its 15 tiles, under `skin_manager`.</summary>
        static Skin_Manager BuildSkins(Transform ui, Transform over)
        {
            // The manager object sits under the UI root and parents both the skins window and its
            // fade. The progress strip is parented to the game over panel instead.
            GameObject sm = Kit.Obj("skin_manager", ui, true);

            // On the game over panel.
            RectTransform progress = Panel("skin_progress", over);
            progress.anchoredPosition = new Vector2(0, 200);
            Button skinsBtn = Btn("skins", progress, new Vector2(-300, 0));
            // skins and skins_2 are created at the same position, (-300, 0), so they overlap.
            Button skins2 = Btn("skins_2", progress, new Vector2(-300, 0));
            Button video = Btn("video", progress, new Vector2(300, 0));
            RawImage unlockFade = Kit.Add<RawImage>(Kit.Obj("unlock_fade", progress, true), "color", new Color(0, 0, 0, 0));
            unlockFade.enabled = false;
            GameObject blockers = Panel("blockers", progress).gameObject;
            blockers.SetActive(false);
            GameObject unlock3D = Kit.Obj("unlock_3D", progress, true);
            GameObject parent1 = Kit.Obj("_3D_parent_1", unlock3D.transform, true);
            Text scoreText = Txt("unlock_score_text", progress, new Vector2(0, 0), "");
            // This text is a child of the video button, 60 units below its centre, so it moves
            // with that button.
            Text scoreText3 = Txt("unlock_score_text_3", video.transform, new Vector2(0, -60), "");
            Text info = Txt("info_text", progress, new Vector2(0, 60), "TO NEXT SKIN");

            // The window.
            GameObject window = Kit.Obj("skins_window", sm.transform, true);
            // The window starts at zero scale as well as inactive.
            window.transform.localScale = Vector3.zero;
            RawImage skinsFade = Kit.Add<RawImage>(Kit.Obj("skins_fade", sm.transform, true), "color", new Color(0, 0, 0, 0));
            skinsFade.enabled = false;
            Button close = Btn("close", window.transform, new Vector2(420, 800));
            GameObject unlock3D2 = Kit.Obj("unlock_3D_2", window.transform, true);
            GameObject parent2 = Kit.Obj("_3D_parent_2", unlock3D2.transform, true);
            Text scoreText2 = Txt("unlock_score_text_2", window.transform, new Vector2(0, 650), "");
            Text info2 = Txt("info_text_2", window.transform, new Vector2(0, 700), "TO NEXT SKIN");

            // Fifteen tiles; index i drives the mesh colour, the grid cell and the Skin_Item's
            // index.
            var items = new Skin_Item[15];
            for (int i = 0; i < 15; i++)
            {
                // Each skin gets two meshes with the same name, one under each 3D parent. The
                // colour cycles through Colours with i % 4; for example, i = 5 picks Colours[1].
                Mesh("skin_" + i, parent1.transform, Vector3.zero, Colours[i % 4]);
                Mesh("skin_" + i, parent2.transform, Vector3.zero, Colours[i % 4]);
                GameObject it = Kit.Obj("items_" + i, window.transform, true);
                ((RectTransform)it.transform).anchoredPosition = new Vector2(-360 + (i % 3) * 360, 450 - (i / 3) * 220);
                Kit.Add<Image>(it);
                Button btn = Kit.Add<Button>(it);
                Image icon = Img("skin_icon", it.transform, Colours[i % 4]);
                Image siluet = Img("siluet_icon", it.transform, Color.black);
                Image outline = Img("outline", it.transform, Color.white);
                Image lockIcon = Img("lock_icon", it.transform, Color.white);
                Particles("unlock_particle", lockIcon.transform);
                // Only the first skin, index 0, gets freez set to true.
                items[i] = Kit.Add<Skin_Item>(it, "btn", btn, "freez", i == 0, "skin_icon", icon, "siluet_icon", siluet,
                    "outline", outline, "lock_icon", lockIcon, "index", i);
            }
            // The window is deactivated only after all its tiles have been added.
            window.SetActive(false);

            // The manager receives the tile array and both sets of progress parts: the ones on the
            // game over panel and the ones inside the window.
            return Kit.Add<Skin_Manager>(sm,
                "items", items, "close", close, "skins", skinsBtn, "skins_2", skins2, "video", video,
                "unlock_fade", unlockFade, "blockers", blockers, "_3D_parent_1", parent1,
                "skins_window", window, "skins_fade", skinsFade, "_3D_parent_2", parent2,
                "unlock_score_text", scoreText, "unlock_score_text_2", scoreText2, "unlock_score_text_3", scoreText3,
                "info_text", info, "info_text_2", info2, "unlock_3D", unlock3D, "unlock_3D_2", unlock3D2);
        }

        // ------------------------------------------------------------------ UI builders

        static RectTransform Panel(string name, Transform parent) => (RectTransform)Kit.Obj(name, parent, true).transform;

        /// <summary>
        /// The cast to RectTransform relies on an object created through Kit.Obj with true carrying
        /// a RectTransform; it throws if it does not. The Image is added before the Button, so the
        /// button has a graphic to draw.
        /// </summary>
        static Button Btn(string name, Transform parent, Vector2 at)
        {
            GameObject g = Kit.Obj(name, parent, true);
            ((RectTransform)g.transform).anchoredPosition = at;
            Kit.Add<Image>(g);
            return Kit.Add<Button>(g);
        }

        /// <summary>
        /// Same layout as Btn, but with a Text component whose initial string is the given text.
        /// </summary>
        static Text Txt(string name, Transform parent, Vector2 at, string text)
        {
            GameObject g = Kit.Obj(name, parent, true);
            ((RectTransform)g.transform).anchoredPosition = at;
            return Kit.Add<Text>(g, "text", text);
        }

        /// <summary>
        /// Sets no position, so the image keeps wherever Kit.Obj places a new child; callers use it
        /// only for overlays and icons stacked on their parent.
        /// </summary>
        static Image Img(string name, Transform parent, Color colour)
        {
            GameObject g = Kit.Obj(name, parent, true);
            return Kit.Add<Image>(g, "color", colour);
        }
    }
}
