/*
 * Drives the in-game HUD and its overlays: pause, game over, music-slot and rate panels. Every
 * button routes a string key through ButtonClick, which plays a click sound after the action.
 * Pausing toggles the static is_pause flag, halves the audio volume, calls the game manager and
 * raises the static OnPause or OnResume delegates. last_menu records whether the pause or
 * game-over panel was shown last, so closing the music panel can return to it. Game over fills in
 * the scores and counts toward interstitial ads through a PlayerPrefs counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class In_Game_Menu : MonoBehaviour {
    public delegate void OnPauseEvent();
    public delegate void OnResumeEvent();
    /// <summary>
    /// Static, so subscribers stay attached across scenes until they remove themselves.
    /// </summary>
    public static OnPauseEvent OnPause;
    public static OnResumeEvent OnResume;

    /// <summary>
    /// Static state survives scene loads, which is why OnDisable resets it.
    /// </summary>
    public static bool is_pause = false;
    [Space(20)][SerializeField]
    private Media_Android media_android;
    [Space(20)][SerializeField]
    private GameObject Rate;
    [SerializeField]
    private Button cool, later;
    [Space(20)][SerializeField]
    private Skin_Manager skin_manager;
    [SerializeField]
    private Glow_Beat glow;
    [Space(20)][SerializeField]
    private Continue_Slots cont_slots;

    [Space(20)][SerializeField]
    private Game_Manager g_manager;
    [SerializeField]
    private RectTransform Pause_Menu, Game_Over, Music;
    [Space(20)][SerializeField]
    private Text score_txt;
    [Space(20)][SerializeField]
    private Button close_media;
    [Space(20)][SerializeField]
    private Button pause, play, menu_pause, music_pause;
    [SerializeField]
    private Text music_slot_p, best_p;

    [Space(20)][SerializeField]
    private Button menu_gOver, music_gOver;
    [SerializeField]
    private Button leader;
    [SerializeField]
    private Text music_slot_g;
    [SerializeField]
    private Button Go, Continue;
    [SerializeField]
    private Button share;
    [SerializeField]
    private Texture2D share_image;
    [SerializeField]
    private Text best_g, current, mode  ,mode2 ,music_track_name_g;

    [Space(20)][SerializeField]
    private Button ok_music;
    [SerializeField]
    private Text  music_slot_info ,music_track_name;
    [SerializeField]
    private Button video;
    [SerializeField]
    private Button _close_music;

    [Space(20)][SerializeField]
    private RawImage fade;

    [Space(20)][SerializeField]
    private RectTransform video_rect, counter_rect;



    private bool active;
    private float current_mode_high_score;
    /// <summary>
    /// 1 means the pause panel was last shown, 2 means the game-over panel; Hide_Music uses it to
    /// reopen the right one.
    /// </summary>
    private int last_menu;

    AdMOB _admob;

    private void Start()
    {
        close_media.onClick.AddListener(() => { ButtonClick("close_media"); });

        pause.onClick.AddListener(() => { ButtonClick("pause"); });
        play.onClick.AddListener(() => { ButtonClick("play"); });

        music_pause.onClick.AddListener(()=> { ButtonClick("music"); });
        music_gOver.onClick.AddListener(() => { ButtonClick("music"); });

        menu_pause.onClick.AddListener(() => { ButtonClick("menu"); });
        menu_gOver.onClick.AddListener(() => { ButtonClick("menu"); });

        Go.onClick.AddListener(() => { ButtonClick("go"); });

        Continue.onClick.AddListener(() => { ButtonClick("continue"); });

        ok_music.onClick.AddListener(()=> { ButtonClick("ok_music"); });

        video.onClick.AddListener(() => { ButtonClick("video_gift"); });

        cool.onClick.AddListener(() => { ButtonClick("cool"); });
        later.onClick.AddListener(() => { ButtonClick("later"); });

        leader.onClick.AddListener(() => { ButtonClick("leader"); });

        _close_music.onClick.AddListener(()=> { ButtonClick("close_music"); });

        share.onClick.AddListener(() => { ButtonClick("share"); });

        // Requires a scene object named __Settings__ with an AdMOB component, or this lookup
        // throws.
        _admob = GameObject.Find("__Settings__").GetComponent<AdMOB>();

        // With no music slots left, the video button replaces the slot counter from the start.
        if(!_Settings.Have_Music_Count())
        {
            video_rect.gameObject.SetActive(true);
            counter_rect.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Removing a newly built delegate in OnDisable still works, because delegate equality
        // compares the target and method.
        media_android.OnComplete += new Media_Android.OnCompleteEvent(Update_Music_Counter);
    }

    void OnDisable()
    {
        media_android.OnComplete -= new Media_Android.OnCompleteEvent(Update_Music_Counter);

        // Leaving the scene while paused must not carry the paused flag into the next one.
        is_pause = false;
    }

    public void Current_Mode_Update()
    {
        // The stored mode number is cast to Mode_ID, and its enum name is the key for the
        // localized label; mode2 mirrors it on the second panel.
        string mode_name = ((Mode_ID)_Settings.Get_Selected_Mode()).ToString();

        mode.text = Lang_Manager.Get_UI_Text(_Settings.selected_language, mode_name ,true);
        mode2.text = mode.text;
    }

    private void ButtonClick(string name)
    {
        switch (name)
        {
            case "pause":
                Pause();
                break;
            case "play":
                // Pause toggles, so the play button resumes the same way the pause button pauses.
                Pause();
                break;
            case "menu":
                // Leaving from the pause panel skips the resume, so the halved volume is restored here.
                AudioListener.volume = 1f;
                Analytics_Manager.MenuEvents(Game_Manager._mode);
                SceneManager.LoadSceneAsync(0);
                break;
            case "music":
                // The music panel opens only while music is not unlocked.
                if (_Settings.Is_Music_Unlocked())
                {

                }
                else
                {
                    Show_Music();
                }
                break;
            case "ok_music":
                if (media_android.Check_Permision())
                {
                    media_android.Open();
                    Music.gameObject.SetActive(false);
                }
                break;
            case "close_media":
                media_android.Hide();
                Hide_Music();
                break;
            case "video_gift":
                Video_Ads s = GameObject.Find("__Settings__").GetComponent<Video_Ads>();
                s.Show();
                // The ad is shown without reopening the previous panel, so both panels stay
                // hidden.
                Hide_Music(false);
                break;
            case "close_music":
                Hide_Music();
                break;
            case "go":
                Show_Game_Over_Menu(false);
                break;
            case "continue":
                cont_slots.Process();
                break;
            case "leader":
                if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
                {
                   SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
                }
                break;
            case "cool":
               // Opens the store page, then hides the rate popup half a second later. The rate
               // prompt is turned off only when mobile internet is reported.
               Application.OpenURL("market://details?id=com.jalrotra.Neogen");
                StartCoroutine(Disable_Rate());
                if (Services.Have_Mobile_Internet())
                {
                    PlayerPrefs.SetInt("show_rate", 0);
                }
                break;
            case "later":
                Rate.SetActive(false);
                break;
            case "share":
               AndroidSocialGate.StartShareIntent("Neogen Beatz", "Play Neogen Beatz\n\n https://play.google.com/store/apps/details?id=com.jalrotra.Neogen \n", share_image, "twi");
                break;
        }
        // Runs for every key, including ones with no matching case.
        Audio_Manager._Play(Audio_types.click , 0.8f);
    }

    public void Update_Score_Text(int s)
    {
        score_txt.text = s.ToString();
    }

    public void Enable_Pause_btn(bool b)
    {
        pause.interactable = b;
    }
    
    public void Pause()
    {
        // Each call flips the state, so the same method both pauses and resumes.
        is_pause = !is_pause;

        if (is_pause)
        {
            AudioListener.volume = 0.5f;
            g_manager.Pause();
            Show_Pause_Menu(true);
            if (OnPause != null)
                OnPause();
        }
        else
        {
            AudioListener.volume = 1f;
            g_manager.Resume();
            Show_Pause_Menu(false);
            if (OnResume != null)
                OnResume();
        }
    }

    /// <summary>
    /// Shows the pause panel when b is true and the HUD when it is false. last_menu is set to 1
    /// either way.
    /// </summary>
    private void Show_Pause_Menu(bool b)
    {
        score_txt.enabled = !b;
        pause.gameObject.SetActive(!b);
        Pause_Menu.gameObject.SetActive(b);
        Enable_Pause_btn(!b);
        last_menu = 1;
        glow.Enable(!b);

        if (b)
        {
            best_p.text = Game_Center_MANAGER.Get_High_Score(Game_Manager._mode).ToString();

            // Refreshes the slot counter and track name labels, using the currently selected
            // track.
            Update_Music_Counter(media_android.track_name);
        }
    }

    private void Show_Music()
    {
        Music.gameObject.SetActive(true);
        Game_Over.gameObject.SetActive(false);
        Pause_Menu.gameObject.SetActive(false);
    }

    private void Hide_Music(bool show_menu=true)
    {
        Music.gameObject.SetActive(false);

        if (!show_menu)
            return;

        if (last_menu == 1)
        {
            Pause_Menu.gameObject.SetActive(true);
        }
        else
        if (last_menu == 2)
        {
            Game_Over.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// With b false the panel is hidden and a new game is started through Start_GAME(true), which
    /// is what the go button uses.
    /// </summary>
    public void Show_Game_Over_Menu(bool b)
    {
        score_txt.enabled = !b;
        pause.gameObject.SetActive(!b);
        Game_Over.gameObject.SetActive(b);
        last_menu = 2;
        glow.Enable(!b);

        if (!b)
        {
            g_manager.Start_GAME(true);
        }

        if (b)
        {
            current.text = g_manager.Get_Current_Score().ToString();

            best_g.text = Game_Center_MANAGER.Get_High_Score(Game_Manager._mode).ToString();

            Update_Music_Counter(media_android.track_name);

            cont_slots.Set_State();

            int sc = g_manager.Get_Real_Score();
            // For shoot, catcher and scenario play, the skin manager receives -1 instead of the
            // real score.
            if (Game_Manager._mode == Mode_Type.shoot || Game_Manager._mode == Mode_Type.catcher || _Settings.scenario_enabled)
            {
                sc = -1;
            }
            skin_manager.Update_Score(sc);
            // The interstitial counter is persisted between sessions. For example, with
            // max_inter_count 3 and a stored value of 2, it becomes 3, an ad is shown and 0 is
            // saved.
            _admob.inter_count = PlayerPrefs.GetInt("inter_count");
            _admob.inter_count++;
            if (_admob.inter_count == _admob.max_inter_count)
            {
                _admob.Show_Inter();
                _admob.inter_count = 0;
            }
            PlayerPrefs.SetInt("inter_count", _admob.inter_count);
        }

    }

    /// <summary>
    /// Restores the HUD after a continue and leaves last_menu unchanged.
    /// </summary>
    public void _Continue()
    {
        score_txt.enabled = true;
        pause.gameObject.SetActive(true);
        Game_Over.gameObject.SetActive(false);
        glow.Enable(true);
        g_manager.Continue();
    }

    private void Update_Music_Counter(string track_name)
    {
        Debug.Log(track_name);
        // Slots are shown out of a fixed 5, and the game-over label copies the pause label.
        music_slot_p.text = _Settings.Get_Music_Count().ToString()+"/5";
        music_slot_info.text = _Settings.Get_Music_Count().ToString()+"/5";
        music_slot_g.text = music_slot_p.text;
        // The _Original value leaves the previous track name labels in place.
        if (track_name != "_Original")
        {
            music_track_name.text = track_name;
            music_track_name_g.text = track_name;
        }

        if (!_Settings.Have_Music_Count())
        {
            video_rect.gameObject.SetActive(true);
            counter_rect.gameObject.SetActive(false);
        }
    }

    public void Show_Rate_Popup()
    {
        Rate.SetActive(true);
    }

    /// <summary>
    /// Cached so each Disable_Rate call reuses one wait object.
    /// </summary>
    WaitForSeconds w1 = new WaitForSeconds(0.5f);
    IEnumerator Disable_Rate()
    {
        yield return w1;
        Rate.SetActive(false);
    }

    /// <summary>
    /// Enables the overlay only for the tween; it is hidden again once the color reaches c.
    /// </summary>
    private void Fade(Color c, float t)
    {
        fade.enabled = true;

        fade.DOColor(c, t).SetEase(Ease.OutExpo).OnComplete(() => {
            fade.enabled = false;
        });
    }

    private void Double_Fade(Color c1 , float t1 , Color c2 , float t2)
    {
        fade.enabled = true;
        
        // The second tween starts only from the first one's completion callback, so the two colors
        // never overlap.
        fade.DOColor(c1, t1).SetEase(Ease.OutExpo).OnComplete(()=> {

            fade.DOColor(c2, t2).SetEase(Ease.OutExpo).OnComplete(() => {
                fade.enabled = false;
            });

        });
    }

    /// <summary>
    /// Timed with waits instead of callbacks. The second tween starts mid_delay after the first
    /// ends; for example, t1 0.3 and mid_delay 0.2 start it 0.5 seconds after the first.
    /// </summary>
    private IEnumerator Double_Fade_Delay(float first_delay , float mid_delay , Color c1, float t1, Color c2, float t2)
    {
        fade.enabled = true;
        yield return new WaitForSeconds(first_delay);

        fade.DOColor(c1, t1).SetEase(Ease.OutExpo);

        yield return new WaitForSeconds(mid_delay + t1);
        fade.DOColor(c2, t2).SetEase(Ease.OutExpo);


        yield return new WaitForSeconds(t2);
        fade.enabled = false;
    }
  

}
