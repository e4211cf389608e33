/*
 * Keeps game settings and progress in static fields that mirror PlayerPrefs. Awake seeds every key
 * on the first run and counts later launches. Start sets physics and frame rates and copies saved
 * values into the static fields. The static methods change both the field and the stored key, so a
 * value changed in memory is still there after a restart. Only one instance survives, and it
 * persists across scene loads.
 */
using UnityEngine;
using DG.Tweening;

public class _Settings : MonoBehaviour
{
    public Material inactive_mat;
    public static Material inactive_mat_static;
    public static bool scenario_enabled = false;
    /// <summary>
    /// Picks of custom music given on a first run; Count_Music spends them one at a time.
    /// </summary>
    public const int max_picked_music = 5;
    
    public static bool game_started = false;

    public static bool first_time = true;
    public static bool is_tutor = false;
    public static _Settings instance = null;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);  
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        
        // The key "firs_time" marks that defaults were written; without it every value below is
        // written once, starting with only classic mode and skin 0 unlocked.
        if (!PlayerPrefs.HasKey("firs_time"))
        {
            PlayerPrefs.SetInt("classic_state", 1);
            PlayerPrefs.SetInt("madness_state", 0);
            PlayerPrefs.SetInt("shoot_state", 0);
            PlayerPrefs.SetInt("barrier_state", 0);
            PlayerPrefs.SetInt("teleport_state", 0);
            PlayerPrefs.SetInt("throwt_state", 0);
            PlayerPrefs.SetInt("scenario_state", 0);

            
            PlayerPrefs.SetInt("high_classic", 0);
            PlayerPrefs.SetInt("high_madness", 0);
            PlayerPrefs.SetInt("high_shoot", 0);
            PlayerPrefs.SetInt("high_escape", 0);
            PlayerPrefs.SetInt("high_teleport", 0);
            PlayerPrefs.SetInt("high_throw", 0);
            
            PlayerPrefs.SetInt("ads", 1);
            PlayerPrefs.SetInt("inter_count", 0);
            
            PlayerPrefs.SetInt("music_limit", 0);
            PlayerPrefs.SetInt("music_count", max_picked_music);
            
            PlayerPrefs.SetInt("selected_mode", 0);
            PlayerPrefs.SetInt("selected_language", 0);
            PlayerPrefs.SetInt("sound_vol", 1);
            PlayerPrefs.SetInt("music_vol", 1);

            PlayerPrefs.SetInt("new_attention", 0);
            PlayerPrefs.SetInt("unlocked_index", -1);
            
            PlayerPrefs.SetInt("game_opened", 1);
            PlayerPrefs.SetInt("firs_time", 1);
            PlayerPrefs.SetInt("tutor_count", 0);
            PlayerPrefs.SetInt("show_rate", 1);

            PlayerPrefs.SetInt("current_skin_to_unlock_index", 5);
            PlayerPrefs.SetInt("current_skin_current_score", 50);
            
            
            PlayerPrefs.SetInt("__index", 1);
            PlayerPrefs.SetInt("skin_item_select_0", 1);
            PlayerPrefs.SetInt("skin_item_select_1", 0);
            PlayerPrefs.SetInt("skin_item_select_2", 0);
            PlayerPrefs.SetInt("skin_item_select_3", 0);
            PlayerPrefs.SetInt("skin_item_select_4", 0);
            PlayerPrefs.SetInt("skin_item_select_5", 0);
            PlayerPrefs.SetInt("skin_item_select_6", 0);
            PlayerPrefs.SetInt("skin_item_select_7", 0);
            PlayerPrefs.SetInt("skin_item_select_8", 0);
            PlayerPrefs.SetInt("skin_item_select_9", 0);
            PlayerPrefs.SetInt("skin_item_select_10", 0);
            PlayerPrefs.SetInt("skin_item_select_11", 0);
            PlayerPrefs.SetInt("skin_item_select_12", 0);
            PlayerPrefs.SetInt("skin_item_select_13", 0);
            PlayerPrefs.SetInt("skin_item_select_14", 0);

            PlayerPrefs.SetInt("skin_item_unlock_0", 1);
            PlayerPrefs.SetInt("skin_item_unlock_1", 0);
            PlayerPrefs.SetInt("skin_item_unlock_2", 0);
            PlayerPrefs.SetInt("skin_item_unlock_3", 0);
            PlayerPrefs.SetInt("skin_item_unlock_4", 0);
            PlayerPrefs.SetInt("skin_item_unlock_5", 0);
            PlayerPrefs.SetInt("skin_item_unlock_6", 0);
            PlayerPrefs.SetInt("skin_item_unlock_7", 0);
            PlayerPrefs.SetInt("skin_item_unlock_8", 0);
            PlayerPrefs.SetInt("skin_item_unlock_9", 0);
            PlayerPrefs.SetInt("skin_item_unlock_10", 0);
            PlayerPrefs.SetInt("skin_item_unlock_11", 0);
            PlayerPrefs.SetInt("skin_item_unlock_12", 0);
            PlayerPrefs.SetInt("skin_item_unlock_13", 0);
            PlayerPrefs.SetInt("skin_item_unlock_14", 0);
            

            PlayerPrefs.SetInt("char_unlocked", 0);
            PlayerPrefs.SetInt("mode_unlocked", 0);
            
            PlayerPrefs.SetInt("music_choose", -1);
            
            
            
            PlayerPrefs.SetInt("modes_mode_continue", -1);
            PlayerPrefs.SetFloat("modes_mode_time", 0);
            PlayerPrefs.SetInt("modes_mode_score", 0);

        }
        else
        {
            first_time = false;
            
            // Counts launches after the first; the first run stores 1.
            int t = PlayerPrefs.GetInt("game_opened"); t++;
            PlayerPrefs.SetInt("game_opened", t);
        }
    }

    void Start()
    {
        // A step of 0.01 seconds gives 100 physics updates per second.
        Time.fixedDeltaTime = 0.01f; 
        Services.Set_Framerate(60);
        Services.Screen_Never_Sleep();
        SetNotification();
        
        inactive_mat_static = inactive_mat;

        
        
        Load_Settings();

        
        
        is_tutor = false;
        int t = PlayerPrefs.GetInt("tutor_count");
        // Tutorial mode stays on for the first two counted sessions, while tutor_count is 0 or 1.
        if (t < 2)
        {
            is_tutor = true;
        }
        
        count_picked_music = PlayerPrefs.GetInt("music_count");

        
        
        mode_classic_state = PlayerPrefs.GetInt("classic_state");
        mode_madness_state = PlayerPrefs.GetInt("madness_state");
        mode_shoot_state = PlayerPrefs.GetInt("shoot_state");
        mode_barrier_state = PlayerPrefs.GetInt("barrier_state");
        mode_teleport_state = PlayerPrefs.GetInt("teleport_state");
        mode_throw_state = PlayerPrefs.GetInt("throwt_state");
        mode_scenario_state = PlayerPrefs.GetInt("scenario_state");

    }

    public static void Save_Settings()
    {
        // The booleans are stored as 1 or 0, which Load_Settings reads back.
        PlayerPrefs.SetInt("sound_vol", System.Convert.ToInt32(sound));
        PlayerPrefs.SetInt("music_vol", System.Convert.ToInt32(music));
        PlayerPrefs.SetInt("selected_language", (int)selected_language);
    }

    public void Load_Settings()
    {
        int t = PlayerPrefs.GetInt("sound_vol");
        // Any stored value other than 1, including a missing key, counts as off.
        if (t == 1)
        {
            sound = true;
        }
        else
        {
            sound = false;
        }

        int x = PlayerPrefs.GetInt("music_vol");
        if (x == 1)
        {
            music = true;
        }
        else
        {
            music = false;
        }

        selected_mode = (Mode_Type)PlayerPrefs.GetInt("selected_mode");
        // Restoring scenario mode turns on scenario_enabled, and that flag makes Set_Selected_Mode
        // keep choosing scenario afterwards.
        scenario_enabled = selected_mode == Mode_Type.scenario;
        selected_language = (Lang_Type)PlayerPrefs.GetInt("selected_language");
    }

    public static Material Get_inactive_mat()
    {
        return inactive_mat_static;
    }
    
    public static void Check_Tutor_State()
    {
        // Reads the count before it is raised, so a count of 1 still turns the tutorial on and
        // then becomes 2. This only sets is_tutor to true and never clears it.
        int t = PlayerPrefs.GetInt("tutor_count");
        if (t < 2)
        {
            is_tutor = true;
        }
        
        Debug.Log("tutor++");
        t++;
        PlayerPrefs.SetInt("tutor_count", t);
    }
    

    
    
    
    
    public static void Set_Selected_Lang(Lang_Type selected)
    {
        selected_language = selected;
        PlayerPrefs.SetInt("selected_language", (int)selected_language);
    }

    public static Lang_Type Get_Selected_Lang()
    {
        return selected_language;
    }

    /// <summary>
    /// Seven entries, read by index.
    /// </summary>
    public static readonly int[] scores_to_unlock = {
          0,
          150,
          400,
          300,
          100,
          200,
          150,
    };
    
    public static bool sound;
    
    public static bool music;
    
    public static Lang_Type selected_language;

    public static void Set_Selected_Mode(Mode_Type selected, bool save = true)
    {
        // While scenario_enabled is set, any requested mode is replaced by scenario.
        if (scenario_enabled)
            selected = Mode_Type.scenario;
        
        selected_mode = selected;
        // With save false the change lasts only until the next Load_Settings.
        if (save)
        {
            PlayerPrefs.SetInt("selected_mode", (int)selected_mode);
        }
    }
    
    public static Mode_Type Get_Selected_Mode()
    {
        return selected_mode;
    }


    public static Mode_Type Prev_Mode_Unlock(int index)
    {
        // The mode is the index minus one, so index 3 gives mode value 2; Next_Mode_Unlock gives
        // the index itself.
        return ((Mode_Type)(index - 1));
    }

    public static Mode_Type Next_Mode_Unlock(int index)
    {
        return ((Mode_Type) index);
    }
    
    public static void Unlock_Madness()
    {
        // Each unlock writes PlayerPrefs and the matching static field together, so the change
        // takes effect now without reloading.
        PlayerPrefs.SetInt("madness_state", 1);
        _Settings.mode_madness_state = 1;
    }

    public static void Unlock_Shoot()
    {
        PlayerPrefs.SetInt("shoot_state", 1);
        mode_shoot_state = 1;
    }

    public static void Unlock_Barrier()
    {
        PlayerPrefs.SetInt("barrier_state", 1);
        mode_barrier_state = 1;
    }

    public static void Unlock_Teleport()
    {
        PlayerPrefs.SetInt("teleport_state", 1);
        mode_teleport_state = 1;
    }

    public static void Unlock_Throw()
    {
        PlayerPrefs.SetInt("throwt_state", 1);
        
        mode_throw_state = 1;
    }

    public static void Unlock_Scenario()
    {
        PlayerPrefs.SetInt("scenario_state", 1);
        
        mode_scenario_state = 1;
    }
    
    public static int count_picked_music;

    public static void Count_Music()
    {
        // Never goes below zero; the value is stored even when it did not change.
        if (count_picked_music > 0)
        {
            count_picked_music -= 1;
        }
        
        PlayerPrefs.SetInt("music_count", count_picked_music);
    }
    
    public static bool Have_Music_Count()
    {
        // True while at least one pick is left.
        if (count_picked_music >= 1) return true;

        return false;
    }
    
    public static int Get_Music_Count()
    {
        return count_picked_music;
    }
    
    public static bool Is_Music_Unlocked()
    {
        // True only after music_limit has been set to 1, which Restore_Purchases does.
        if (PlayerPrefs.GetInt("music_limit") == 1)
        {
            return true;
        }

        return false;
    }
    
    public static int mode_classic_state;
    
    public static int mode_madness_state;
    
    public static int mode_shoot_state;
    
    public static int mode_barrier_state;
    
    public static int mode_teleport_state;
    
    public static int mode_throw_state;

    public static int mode_scenario_state;

    
    public static Mode_Type selected_mode;

    public static bool Is_Ads_Enabled()
    {
        return true;
    }

    public static void Restore_Purchases()
    {
        // Turns off the ads flag, removes the music limit and unlocks every mode except classic,
        // which is already unlocked from the first run.
        PlayerPrefs.SetInt("ads", 0);
        PlayerPrefs.SetInt("music_limit", 1);
        Unlock_Madness();
        Unlock_Shoot();
        Unlock_Barrier();
        Unlock_Teleport();
        Unlock_Throw();
        Unlock_Scenario();
    }
    
    
    
    private void SetNotification()
    {    
    }
}
