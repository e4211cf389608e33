// Scene 0's menu canvas: Main_Menu and its screens (language, main menu, play with the mode list,
// options, music, offer, restore, mode info), Promo, In_App, Intro_Tutor, Mode_State_Manager, the fade
// overlay, and the wiring that the scene file held (the language box, the current mode text's
// OnTextUpdate, In_App's buttons). Main_Menu and Mode_State_Manager wire their other buttons in code.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene0
    {
        static void Menu(AdMOB admob, Music_Controller music, Splash_Screen splash, Media_Android media, Button mediaClose)
        {
            GameObject canvas = Kit.Obj("Menu_Canvas", null, true);
            Kit.Add<Canvas>(canvas);
            Transform root = canvas.transform;

            // LANGUAGE (first launch): one button a Lang_Type, en to ch_t, in the enum's order.
            GameObject lang = Panel("lang_rect", root, new Vector3(0, 2000, 0), true);
            Label("lang_title", lang.transform, "lang_title", 0, 700);
            // Button i is lang_btns_i and stands for the i-th Lang_Type. Each name is fixed text
            // in its own language, so it is never translated.
            string[] native = { "English", "Deutsch", "Français", "Русский", "Italiano", "Español", "Português", "简体中文", "繁體中文" };
            // 130 apart from y = 450, the ninth button lands at 450 - 8 * 130 = -590.
            Button[] langBtns = native.Select((n, i) => Btn("lang_btns_" + i, lang.transform, null, 0, 450 - i * 130, n)).ToArray();

            // MAIN MENU
            GameObject main = Panel("main_menu_rect", root, new Vector3(0, -2000, 0), false);
            Button play = Btn("play", main.transform, "play", 0, 200, sized: true);
            Button options = Btn("options", main.transform, "options", 0, 0);
            Button noAds = Btn("no_ads", main.transform, "no_ads", 0, -200, sized: true);
            Button rate = Btn("rate", main.transform, "rate", -250, -400);
            Button ourGames = Btn("our_games", main.transform, "our_games", 250, -400, sized: true);
            GameObject promoObj = Ui("promo", root, 0, -750);
            Button promoBtn = Btn("btn_1", promoObj.transform, "promo", 0, 0, sized: true);
            Promo promo = Kit.Add<Promo>(promoObj, "btn_1", promoBtn);

            // PLAY: the mode box and its list, music, go, best score, offer and close; these seven are
            // the tutorial's elements (Intro_Tutor.play_menu_elems, in its step order).
            GameObject playRect = Panel("play_rect", root, new Vector3(2000, 0, 0), false, shake: true);
            Text modeTitle = Label("mode_title", playRect.transform, "mode_title", 0, 800);
            GameObject modeBox = Ui("mode_box", playRect.transform, 0, 500);
            Button currentModeBtn = Btn("current_mode_btn", modeBox.transform, null, 0, 0);
            Text currentModeText = Label("current_mode_text", modeBox.transform, "classic", 0, 0, sized: true);
            // The border, the attention icon and the bold border start hidden.
            Image border = Kit.Add<Image>(Ui("border", modeBox.transform), "enabled", false);
            RawImage attentionIcon = Kit.Add<RawImage>(Ui("attention_icon", modeBox.transform, 380, 0), "enabled", false);
            Image borderBold = Kit.Add<Image>(Ui("border_bold", modeBox.transform), "enabled", false);

            // The cast to RectTransform throws unless Ui's objects carry one.
            var modeTr = (RectTransform)Ui("mode_tr", playRect.transform, 0, 0).transform;
            // Row i takes the i-th Mode_ID name, so Mode_ID must have at least seven names or
            // modeIds[i] throws.
            string[] modeIds = Enum.GetNames(typeof(Mode_ID));
            var modes = new Transform[7];
            var lockIcons = new RawImage[7];
            var attentIcons = new RawImage[7];
            for (int i = 0; i < 7; i++)
            {
                // Rows sit 110 apart, from y = 350 down to 350 - 6 * 110 = -310.
                GameObject row = Ui("modes_" + i, modeTr, 0, 350 - i * 110);
                row.transform.localScale = new Vector3(1, 0.414206f, 1);
                Kit.Add<Image>(row);
                Kit.Add<Button>(row);
                modes[i] = row.transform;
                Label("mode", row.transform, modeIds[i], 0, 0, sized: true);                   // child 0
                Transform lockBox = Ui("lock", row.transform, 300, 0).transform;                 // child 1
                // The lock bar is the lock box's first child, ahead of the icon.
                Kit.Add<RawImage>(Ui("lock_bar", lockBox), "texture", new Texture2D(1, 1));       // slides away on unlock
                GameObject icon = Ui("lock_icons_" + i, lockBox);
                lockIcons[i] = Kit.Add<RawImage>(icon, "texture", new Texture2D(1, 1));
                Kit.Add<ParticleSystem>(Kit.Obj("burst", icon.transform));
                attentIcons[i] = Kit.Add<RawImage>(Ui("attent_icons_" + i, row.transform, -380, 0), "enabled", false);
            }
            // The selector hangs under the first row, the classic mode.
            RawImage selector = Kit.Add<RawImage>(Ui("selector", modes[0]), "enabled", false);
            // The selection marker starts level with row 0 (y = 350) at the left of the list.
            Transform selection = Ui("selection", modeTr, -420, 350).transform;
            Kit.Add<RawImage>(selection.gameObject);

            GameObject musicBox = Ui("music_box", playRect.transform, 0, 150);
            Button musicBtn = Btn("music", musicBox.transform, "music", 0, 0);
            Text musicName = Label("music_name", musicBox.transform, "original", 0, -80);
            Text musicCount = Plain("music_count", musicBox.transform, "5/5", 350, 0);
            Image musicBorder = Kit.Add<Image>(Ui("music_border", musicBox.transform));
            Button go = Btn("go", playRect.transform, "go", 0, -200);
            Text bestInfo = Label("best_info", playRect.transform, "best", 0, -400);
            Text bestScore = Plain("best_score", bestInfo.transform, "0", 0, -70);
            Button unlimited = Btn("Unlimited", playRect.transform, "unlimited", 0, -600);
            Button closePlay = Btn("close_play", playRect.transform, null, -450, 850);
            // Intro_Tutor walks these in array order, so reordering them reorders the tutorial
            // steps.
            Transform[] playElems = { go.transform, modeBox.transform, musicBox.transform, bestInfo.transform,
                unlimited.transform, closePlay.transform, modeTitle.transform };

            // OPTIONS: the language box opens and closes the dropdown (its click runs both
            // Open_Language and Close_Language; each acts only in its own state).
            GameObject opts = Panel("options_rect", root, new Vector3(-2000, 0, 0), false);
            Label("options_title", opts.transform, "options", 0, 800);
            Toggle soundToggle = Tgl("sound_toggle", opts.transform, "sound", 0, 450);
            Toggle musicToggle = Tgl("music_toggle", opts.transform, "music", 0, 300);
            GameObject langBox = Ui("language_rect", opts.transform, 0, 4);
            Label("language_text", langBox.transform, "language", 0, 80);
            Button langBoxBtn = Kit.Add<Button>(langBox);
            // The dropdown lives under the language box, so the box's button and the dropdown
            // share one place.
            Dropdown languages = Languages(langBox.transform);
            Button ok = Btn("ok", opts.transform, "ok", 0, -400);
            Button restore = Btn("restore", opts.transform, "restore", 0, -550, sized: true);
            Button clearData = Btn("clear_data", opts.transform, "clear_data", 0, -700);

            // MUSIC: picks left (counter) or, at none left, the video gift.
            GameObject musicRect = Panel("music_rect", root, new Vector3(0, 2000, 0), false);
            Label("music_title", musicRect.transform, "music", 0, 800);
            Label("own_songs", musicRect.transform, "own_songs", 0, 600, sized: true);
            // The counter starts shown and the video panel hidden. Both sit at the same spot and
            // take turns.
            GameObject counter = Panel("counter_rect", musicRect.transform, new Vector3(0, -300, 0), true);
            Label("picks_left", counter.transform, "picks_left", 0, 200);
            Text musicSlots = Plain("music_slots", counter.transform, "5/5", 0, 100);
            Button okMusic = Btn("ok_music", counter.transform, "choose", 0, -100);
            Button unlimited2 = Btn("Unlimited_2", counter.transform, "unlimited", 0, -300);
            GameObject videoRect = Panel("video_rect", musicRect.transform, new Vector3(0, -300, 0), false);
            Button video = Btn("video", videoRect.transform, "video", 0, 0, sized: true);
            Button unlimited3 = Btn("Unlimited_3", videoRect.transform, "unlimited", 0, -300);
            Button closeMusic = Btn("close_music", musicRect.transform, null, -450, 850);

            // OFFER (no ads, unlimited), RESTORE, MODE INFO
            GameObject ads = Panel("ads_rect", root, new Vector3(0, -2000, 0), false);
            Label("offer_title", ads.transform, "offer_title", 0, 700);
            Label("offer_text", ads.transform, "offer_text", 0, 400, sized: true);
            Button purchase = Btn("purchase", ads.transform, "buy", 0, -200);
            Button closeAds = Btn("close_ads", ads.transform, null, -450, 850);
            // In_App gets the no-ads button and all three Unlimited buttons as its to_disable
            // objects.
            In_App inapp = Kit.Add<In_App>(ads, "admob", admob, "to_disable", new[] {
                noAds.gameObject, unlimited.gameObject, unlimited2.gameObject, unlimited3.gameObject });
            GameObject restoreRect = Panel("restore_rect", root, new Vector3(0, -2000, 0), false);

            GameObject info = Panel("mode_info_rect", root, new Vector3(0, 2000, 0), false);
            Label("locked", info.transform, "locked", 0, 700);
            Label("score_needed", info.transform, "score_needed", 0, 450);
            Text infoScore = Plain("info_score", info.transform, "0", 0, 350);
            Label("reach_in", info.transform, "reach_in", 0, 200);
            Text infoMode1 = Plain("info_mode_1", info.transform, "", 0, 100);
            Label("unlocks", info.transform, "unlocks", 0, -50);
            Text infoMode2 = Plain("info_mode_2", info.transform, "", 0, -150);
            Button goInapp = Btn("go_inapp", info.transform, "unlock_all", 0, -400);
            Button closeUnlock = Btn("close_unlock", info.transform, "ok", 0, -600);

            // The overlay that fades in and out over everything.
            RawImage fade = Kit.Add<RawImage>(Ui("fade", root), "color", Color.white);

            // The scripts.
            Intro_Tutor tutor = Kit.Add<Intro_Tutor>(Ui("intro_tutor", root), "play_menu_elems", playElems,
                "selector", selector, "border", border, "music_border", musicBorder,
                "classic_text", modes[0].Find("mode").GetComponent<Text>());
            // Main_Menu is added bare; all its fields are set from the pairs below.
            Main_Menu menu = canvas.AddComponent<Main_Menu>();
            Mode_State_Manager msm = Kit.Add<Mode_State_Manager>(Ui("mode_state_manager", root), "menu", menu, "mode_tr", modeTr,
                "attention_icon", attentionIcon, "border_bold", borderBold, "current_mode_btn", currentModeBtn,
                "current_mode_text", currentModeText, "open_delay", 0.1f, "modes", modes, "lock_s", new bool[7],
                "lock_icons", lockIcons, "attent_icons", attentIcons, "selection", selection,
                "info_score", infoScore, "info_mode_1", infoMode1, "info_mode_2", infoMode2);
            // Even entries are field names and odd entries their values. An odd count would throw
            // at fields[i + 1].
            object[] fields = {
                "clear_data", clearData, "intro_tutor", tutor, "media_android", media, "inapp", inapp, "promo", promo,
                "lang_btns", langBtns, "splash", splash, "play", play, "options", options, "no_ads", noAds, "rate", rate,
                "our_games", ourGames, "music", musicBtn, "go", go, "close_play", closePlay, "best_info", bestInfo,
                "best_score", bestScore, "music_count", musicCount, "music_name", musicName, "Unlimited", unlimited,
                "media_close", mediaClose, "mode_state_manager", msm, "ok", ok, "restore", restore,
                "sound_toggle", soundToggle, "music_toggle", musicToggle, "languages", languages,
                "language_rect", (RectTransform)langBox.transform, "close_music", closeMusic, "ok_music", okMusic,
                "music_slots", musicSlots, "Unlimited_2", unlimited2, "Unlimited_3", unlimited3, "video", video,
                "purchase", purchase, "close_ads", closeAds, "go_inapp", goInapp, "close_unlock", closeUnlock,
                "media_rect", Rect(media.transform.Find("child").gameObject), "video_rect", Rect(videoRect),
                "counter_rect", Rect(counter), "lang_rect", Rect(lang), "main_menu_rect", Rect(main),
                "play_rect", Rect(playRect), "options_rect", Rect(opts), "music_rect", Rect(musicRect),
                "ads_rect", Rect(ads), "restore_rect", Rect(restoreRect), "mode_info_rect", Rect(info),
                "music_control", music, "current_music_assist", musicName.GetComponent<Language_assistance>(), "fade", fade };
            for (int i = 0; i < fields.Length; i += 2) Kit.Set(menu, (string)fields[i], fields[i + 1]);

            // What the scene file wired: the language box, the current mode text's update, In_App's buttons.
            langBoxBtn.onClick.AddListener(() => menu.Open_Language(new BaseEventData()));
            langBoxBtn.onClick.AddListener(() => menu.Close_Language(new BaseEventData()));
            ((UnityEvent)Kit.Get(currentModeText.GetComponent<Language_assistance>(), "OnTextUpdate")).AddListener(msm.Set_Current);
            purchase.onClick.AddListener(inapp.Purchase);
            restore.onClick.AddListener(inapp.Restore);
        }

        static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

        static GameObject Ui(string name, Transform parent, float x = 0, float y = 0) =>
            Kit.Obj(name, parent, new Vector3(x, y, 0), true);

        /// <summary>A screen that slides in from `from` when it is shown (UI_elem_tween); with shake, its
        /// arrival shakes the camera with a whoosh.</summary>
        static GameObject Panel(string name, Transform parent, Vector3 from, bool active, bool shake = false)
        {
            GameObject g = Ui(name, parent);
            // The panel starts at its off-screen point and tweens to the centre (zero) over half a
            // second.
            g.transform.localPosition = from;
            Kit.Add<UI_elem_tween>(g, "init_point", from, "destination", Vector3.zero, "tween_time", 0.5f, "shake_camera", shake);
            // Activity is set only after the tween is added, so the panel's state is settled with
            // all its components in place.
            g.SetActive(active);
            return g;
        }

        static Text Plain(string name, Transform parent, string text, float x = 0, float y = 0) =>
            Kit.Add<Text>(Ui(name, parent, x, y), "text", text, "font", latin);

        /// <summary>A localized text: Language_assistance with the id, Font_Size_Changer when sized.</summary>
        static Text Label(string name, Transform parent, string id, float x, float y, bool sized = false)
        {
            // The text starts empty; Language_assistance fills it from the id.
            Text t = Plain(name, parent, "", x, y);
            // OnTextUpdate gets an event of its own so listeners can be added to it later.
            Kit.Add<Language_assistance>(t.gameObject, "_text", t, "id", id, "OnTextUpdate", new UnityEvent());
            if (sized) Sizes(t.gameObject);
            return t;
        }

        /// <summary>A button with its label NAME_text: localized by id, else the fixed text (or none).</summary>
        static Button Btn(string name, Transform parent, string id, float x, float y, string text = null, bool sized = false)
        {
            GameObject g = Ui(name, parent, x, y);
            Kit.Add<Image>(g);
            Button b = Kit.Add<Button>(g);
            // A null id with a null text leaves the button without a label.
            if (id != null) Label(name + "_text", g.transform, id, 0, 0, sized);
            else if (text != null) Plain(name + "_text", g.transform, text);
            return b;
        }

        static Toggle Tgl(string name, Transform parent, string id, float x, float y)
        {
            GameObject g = Ui(name, parent, x, y);
            // Toggles start on.
            Toggle t = Kit.Add<Toggle>(g, "isOn", true);
            Label(name + "_text", g.transform, id, -200, 0);
            return t;
        }

        /// <summary>Three length bands of Font_Size_Changer: up to 10 characters, up to 18, longer.</summary>
        static void Sizes(GameObject g)
        {
            // Font_Trans is a non-public nested type, so it is reached by reflection. If it is
            // renamed, GetNestedType returns null and CreateInstance throws.
            Type band = typeof(Font_Size_Changer).GetNestedType("Font_Trans", BindingFlags.NonPublic);
            // Each band holds min length, max length and scale. A 14-character text falls in the
            // second band and is drawn at 0.85.
            float[][] values = { new[] { 0f, 10f, 1f }, new[] { 11f, 18f, 0.85f }, new[] { 19f, 1000f, 0.7f } };
            // The array is typed as Font_Trans[] so it fits the font_trans field; an object[]
            // would not.
            Array bands = Array.CreateInstance(band, 3);
            for (int i = 0; i < 3; i++)
            {
                // The true flag allows a non-public constructor.
                object b = Activator.CreateInstance(band, true);
                Kit.Set(b, "min", values[i][0]);
                Kit.Set(b, "max", values[i][1]);
                Kit.Set(b, "scale", values[i][2]);
                bands.SetValue(b, i);
            }
            Kit.Add<Font_Size_Changer>(g, "font_trans", bands);
        }

        /// <summary>
        /// The language dropdown: options in Lang_Type order, the caption, and the list of names
        /// (drop_down_lang shows each in its display form; Korean takes the second font).
        /// </summary>
        static Dropdown Languages(Transform parent)
        {
            // Eleven entries, two more than the first-launch buttons; the index is the Lang_Type
            // value.
            string[] names = { "ENGLISH", "DEUTSCH", "FRANCAIS", "РУССКИЙ", "ITALIANO", "ESPANOL", "PORTUGUES", "简体中文", "繁體中文", "日本語", "한국어" };
            GameObject g = Ui("languages", parent);
            Dropdown d = Kit.Add<Dropdown>(g);
            d.options = names.Select(n => new Dropdown.OptionData(n)).ToList();
            d.captionText = Plain("caption", g.transform, "");
            Transform list = Ui("list", g.transform, 0, -100).transform;
            for (int i = 0; i < names.Length; i++)
                Kit.Add<drop_down_lang>(Plain("item_" + i, list, names[i], 0, -i * 60).gameObject, "fonts", new[] { latin, korean });
            d.template = (RectTransform)list;
            // The template stays inactive; Dropdown clones it while the list is open.
            list.gameObject.SetActive(false);
            return d;
        }
    }
}
