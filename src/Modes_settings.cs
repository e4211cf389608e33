/*
 * Sets up and runs the game modes, and can rotate between them during play. Init_Modes applies the
 * mode chosen in _Settings. Each *_Mode method sets the static feature flags, Game_Manager._mode,
 * gravity, effect objects, fog, camera colour and glow values. Attach and Detach then start or
 * stop the parts that depend on the current mode, such as lasers, barriers and teleports, so they
 * must run after a mode method has set Game_Manager._mode. Barriers and teleports loop in their
 * own coroutines. In scenario play, _Switch swaps to another mode every 25–35 seconds and then
 * restarts itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Modes_settings : MonoBehaviour
{
    //Components
    [SerializeField]
    Matcher_Parent m_parent;
    [SerializeField]
    Game_Manager g_manager;
    [SerializeField]
    Back_Manager b_manager;
    [SerializeField]
    Transform elem_container;
    [SerializeField]
    Effect_Manager effect_manager;
    [SerializeField]
    Glow_Beat glow_beat;

    [Space(15)]
    public Transform madness_effect;
    public Transform teleport_a;
    public Transform teleport_b;
    public Transform barrier_a;
    public Transform barrier_b;
    /// <summary>
    /// teleport_y, barrier_y and bar_tel_x are indexed with Random.Range(0, 4), which gives 0 to 3,
    /// so each needs at least four entries.
    /// </summary>
    public float[] teleport_y;
    public float[] barrier_y;
    public float[] bar_tel_x;

    public static bool grav_mode_enabled = false;
    public static bool swap_mode_enabled = false;
    public static bool slow_mode_enabled = false;

    /// <summary>
    /// Each of these two flags is true from the start of a spawn cycle until the objects shrink
    /// away; each is cleared again when its generation is stopped.
    /// </summary>
    public static bool teleports_ready = false;
    public static bool barriers_ready = false;
    bool auto_generate_barrier = true;
    bool auto_generate_teleport = true;
    float barrier_time = 0;
    float teleport_time = 0;

    public bool direction = false;

    float next_mode_time = 0;

    [Space(15)]
    [SerializeField]
    Color[] fog_colors;
    [SerializeField]
    Color[] camera_colors;
    [SerializeField]
    float[] fog_values;


    /// <summary>
    /// Applies the persisted mode and returns a direction flag for the caller: true for classic,
    /// madness, barrier and scenario, false for shoot, teleport and catcher. Scenario only sets
    /// scenario_enabled here and picks a random background; the concrete mode is chosen later by
    /// Attach_Scenario.
    /// </summary>
    public bool Init_Modes()
    {
        direction = false;

        switch(_Settings.Get_Selected_Mode())
        {
            case Mode_Type.classic:
                Classic_Mode();
                direction = true;
                break;
            case Mode_Type.madness:
                Madness_Mode();
                direction = true;
                break;
            case Mode_Type.shoot:
                Shoot_Mode();
                direction = false;
                break;
            case Mode_Type.barrier:
                    Escape_Mode();
                    direction = true;
                    break;
            case Mode_Type.teleport:
                    Teleport_Mode();
                    direction = false;
                    break;
            case Mode_Type.catcher:
                Throw_Mode();
                direction = false;
                break;
            case Mode_Type.scenario:
                    Scenario_MODE();
                    direction = true;
                    b_manager.Set_Back_Random(0);
                break;

        }

        return direction;
    }


    /// <summary>
    /// Has no scenario case, because Game_Manager._mode always holds a concrete mode set by one of
    /// the *_Mode methods. Classic and madness enable combos; every other mode turns them off.
    /// </summary>
    public void Attach()
    {
        switch(Game_Manager._mode)
        {
            case Mode_Type.classic:

                Game_Manager.combo_ready = true;
                m_parent.Disable_Laser_Line(true, true);

                break;
            case Mode_Type.madness:

                Game_Manager.combo_ready = true;
                m_parent.Disable_Laser_Line(true, true);

                break;          
            case Mode_Type.shoot:

                Game_Manager.combo_ready = false;
                m_parent.Enable_Laser_Line(true, true);

                break;
            case Mode_Type.barrier:

                Game_Manager.combo_ready = false;
                _Generate_Barriers(true);
                m_parent.Disable_Laser_Line(true, true);

                break;
            case Mode_Type.teleport:

                Game_Manager.combo_ready = false;
                _Generate_Teleports(true);
                m_parent.Disable_Laser_Line(true, true);

                break;
            case Mode_Type.catcher:

                Game_Manager.combo_ready = false;
                m_parent.Enable_Laser_Line(true, true);

                break;
        }
    }



    /// <summary>
    /// Undoes Attach for the mode still stored in Game_Manager._mode, so it must run before the
    /// next mode method overwrites that field. For barrier and teleport it stops the spawn loop
    /// before blowing the objects, so no new cycle starts afterwards.
    /// </summary>
    public void Detach()
    {       
        switch (Game_Manager._mode)
        {
            case Mode_Type.classic:

                m_parent.Enable_Laser_Line(false, true);

                break;
            case Mode_Type.madness:

                m_parent.Enable_Laser_Line(false, true);

                break; 
            case Mode_Type.shoot:

                m_parent.Disable_Laser_Line(true, false);

                break;
            case Mode_Type.barrier:

                _Generate_Barriers(false);
                Blow_Barriers();
                m_parent.Enable_Laser_Line(false, true);


                break;
            case Mode_Type.teleport:
                
                _Generate_Teleports(false);
                Blow_Teleports();
                m_parent.Enable_Laser_Line(false, true);

                break;
            case Mode_Type.catcher:

                m_parent.Disable_Laser_Line(true, false);

                break;
        }
    }




    /// <summary>
    /// All six mode methods follow one pattern. The fog and camera arrays are indexed per mode:
    /// teleport 0, classic 1, barrier 2, shoot 3, madness 4, catcher 5. So fog_colors,
    /// camera_colors and fog_values each need six entries.
    /// </summary>
    public void Classic_Mode()
    {
        // During a scenario, gravity mode is left as it was instead of being forced on. The
        // background is also left alone so the scenario's own background stays.
        if (!_Settings.scenario_enabled)
        {
            grav_mode_enabled = true;
        }        
        slow_mode_enabled = true;
        swap_mode_enabled = true;

        if (!_Settings.scenario_enabled)
        {
            b_manager.Set_Back(0);
        }

        Game_Manager._mode = Mode_Type.classic;
        // Passes false as the second argument to Set_Selected_Mode, as every mode method here
        // does.
        _Settings.Set_Selected_Mode(Mode_Type.classic, false);

        Physics.gravity = new Vector3(0, -9.81f, 0);
        madness_effect.gameObject.SetActive(false);
        barrier_a.gameObject.SetActive(false);
        barrier_b.gameObject.SetActive(false);
        teleport_a.gameObject.SetActive(false);
        teleport_b.gameObject.SetActive(false);
        RenderSettings.fogColor = fog_colors[1];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[1];
        Camera.main.backgroundColor = camera_colors[1];

        glow_beat.init_bloom = 0.7f;
        glow_beat.coeff = 0.25f;
    }



    /// <summary>
    /// Same as classic, except that slow mode is off and the madness effect object is shown.
    /// </summary>
    public void Madness_Mode()
    {
        if (!_Settings.scenario_enabled)
        {
            grav_mode_enabled = true;
        }
        slow_mode_enabled = false;
        swap_mode_enabled = true;

        if (!_Settings.scenario_enabled)
        {
            b_manager.Set_Back(1);
        }

        Game_Manager._mode = Mode_Type.madness;
        _Settings.Set_Selected_Mode(Mode_Type.madness, false);

        Physics.gravity = new Vector3(0, -9.81f, 0);
        madness_effect.gameObject.SetActive(true);
        barrier_a.gameObject.SetActive(false);
        barrier_b.gameObject.SetActive(false);
        teleport_a.gameObject.SetActive(false);
        teleport_b.gameObject.SetActive(false);
        RenderSettings.fogColor = fog_colors[4];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[4];
        Camera.main.backgroundColor = camera_colors[4];

        glow_beat.init_bloom = 0.7f;
        glow_beat.coeff = 0.2f;
    }



    /// <summary>
    /// Both slow and swap modes are off, and the bloom is slightly lower.
    /// </summary>
    public void Shoot_Mode()
    {
        if (!_Settings.scenario_enabled)
        {
            grav_mode_enabled = true;
        }
        slow_mode_enabled = false;
        swap_mode_enabled = false;

        if (!_Settings.scenario_enabled)
        {
            b_manager.Set_Back(2);
        }

        Game_Manager._mode = Mode_Type.shoot;
        _Settings.Set_Selected_Mode(Mode_Type.shoot, false);

        Physics.gravity = new Vector3(0, -9.81f, 0);
        madness_effect.gameObject.SetActive(false);
        barrier_a.gameObject.SetActive(false);
        barrier_b.gameObject.SetActive(false);
        teleport_a.gameObject.SetActive(false);
        teleport_b.gameObject.SetActive(false);
        RenderSettings.fogColor = fog_colors[3];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[3];
        Camera.main.backgroundColor = camera_colors[3];

        glow_beat.init_bloom = 0.63f;
        glow_beat.coeff = 0.25f;
    }



    /// <summary>
    /// Unlike the first three modes, this one clears gravity mode even during a scenario. It also
    /// shows both barrier objects, which _Generate_Barriers later positions and animates.
    /// </summary>
    public void Escape_Mode()
    {
        grav_mode_enabled = false;
        slow_mode_enabled = false;
        swap_mode_enabled = false;

        if (!_Settings.scenario_enabled)
        {
            b_manager.Set_Back(3);
        }

        Debug.Log("Escape mode");

        Game_Manager._mode = Mode_Type.barrier;
        _Settings.Set_Selected_Mode(Mode_Type.barrier, false);

        Physics.gravity = new Vector3(0, -9.81f, 0);
        madness_effect.gameObject.SetActive(false);
        barrier_a.gameObject.SetActive(true);
        barrier_b.gameObject.SetActive(true);
        teleport_a.gameObject.SetActive(false);
        teleport_b.gameObject.SetActive(false);
        RenderSettings.fogColor = fog_colors[2];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[2];
        Camera.main.backgroundColor = camera_colors[2];


        glow_beat.init_bloom = 0.65f;
        glow_beat.coeff = 0.22f;
    }



    /// <summary>
    /// Keeps swap mode on and shows the teleport pair, which _Generate_Teleports later positions
    /// and activates.
    /// </summary>
    public void Teleport_Mode()
    {
        grav_mode_enabled = false;
        slow_mode_enabled = false;
        swap_mode_enabled = true;

        if (!_Settings.scenario_enabled)
        {
            b_manager.Set_Back(4);
        }

        Game_Manager._mode = Mode_Type.teleport;
        _Settings.Set_Selected_Mode(Mode_Type.teleport, false);

        Physics.gravity = new Vector3(0, -9.81f, 0);
        madness_effect.gameObject.SetActive(false);
        barrier_a.gameObject.SetActive(false);
        barrier_b.gameObject.SetActive(false);
        teleport_a.gameObject.SetActive(true);
        teleport_b.gameObject.SetActive(true);
        RenderSettings.fogColor = fog_colors[0];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[0];
        Camera.main.backgroundColor = camera_colors[0];


        glow_beat.init_bloom = 0.6f;
        glow_beat.coeff = 0.2f;
    }


    /// <summary>
    /// The only mode that sets its background even during a scenario. It also points gravity along
    /// negative z instead of negative y.
    /// </summary>
    public void Throw_Mode()
    {
        grav_mode_enabled = false;
        slow_mode_enabled = false;
        swap_mode_enabled = false;


        Game_Manager._mode = Mode_Type.catcher;
        _Settings.Set_Selected_Mode(Mode_Type.catcher, false);

        b_manager.Set_Back(5);


        Physics.gravity = new Vector3(0, 0, -9.81f);
        madness_effect.gameObject.SetActive(false);
        barrier_a.gameObject.SetActive(false);
        barrier_b.gameObject.SetActive(false);
        teleport_a.gameObject.SetActive(false);
        teleport_b.gameObject.SetActive(false);
        RenderSettings.fogColor = fog_colors[5];
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogDensity = fog_values[5];
        Camera.main.backgroundColor = camera_colors[5];

        glow_beat.init_bloom = 0.6f;
        glow_beat.coeff = 0.35f;
    }



    public void Scenario_MODE()
    {
        _Settings.scenario_enabled = true;
    }


    /// <summary>
    /// Picks a concrete mode from the switch below, attaches it, then restarts the rotation. It
    /// stops any _Switch already running by name first, so only one rotation loop is active.
    /// </summary>
    public void Attach_Scenario()
    {
        int r = Random.Range(0, 5);

        switch (r)
        {
            case 0:
                Classic_Mode();

                break;
            case 1:
                Madness_Mode();

                break;
            case 2:
                Shoot_Mode();

                break;
            case 3:
                Escape_Mode();

                break;
            case 4:
                Teleport_Mode();

                break;
            case 5:
                Throw_Mode();

                break;
        }

        Attach();


        StopCoroutine("_Switch");
        StartCoroutine("_Switch");        
    }





    //Barrier & Teleports
    public void _Generate_Barriers(bool b, bool auto = true, float _time = 25)
    {
        barrier_time = _time;
        auto_generate_barrier = auto;

        if (b)
        {
            StartCoroutine("Generate_Barrier");
        }
        else
        {
            StopCoroutine("Generate_Barrier");
            barriers_ready = false;
        }
    }


    /// <summary>
    /// Closes both barriers right away without shrinking them, as Detach does when the mode is
    /// left.
    /// </summary>
    public void Blow_Barriers()
    {
        barrier_a.GetComponent<barrier>().Close();
        barrier_b.GetComponent<barrier>().Close();
    }


    /// <summary>
    /// One barrier cycle. The barriers grow, open after 0.3 s, stay open for barrier_time, close,
    /// and shrink and blow 1.5 s later. The cycle then clears every element and waits 1 s. With the
    /// default 25 s, the next cycle starts about 27.8 s after this one began.
    /// </summary>
    IEnumerator Generate_Barrier()
    {
        barriers_ready = true;

        int ind_x1 = Random.Range(0, 4);
        int ind_x2 = Random.Range(0, 4);

        float x1 = bar_tel_x[ind_x1];
        float y1 = barrier_y[Random.Range(0, 4)];
        float x2 = bar_tel_x[ind_x2];
        float y2 = barrier_y[Random.Range(0, 4)];

        // Forces the two barrier columns at least two indices apart. For example, ind_x1 = 1
        // leaves only 3, and ind_x1 = 0 allows 2 or 3. The y values are not re-rolled.
        while (ind_x2 == ind_x1 || Mathf.Abs(ind_x2 - ind_x1) == 1)
        {
            ind_x2 = Random.Range(0, 4);
            x2 = bar_tel_x[ind_x2];
        }

        Vector3 vec1 = new Vector3(x1, 0, y1);
        Vector3 vec2 = new Vector3(x2, 0, y2);

        barrier_a.position = vec1;
        barrier_b.position = vec2;

        iTween.ScaleTo(barrier_a.gameObject, iTween.Hash("scale", new Vector3(0.4f, 0.4f, 1), "time", 0.4f, "easetype", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(barrier_b.gameObject, iTween.Hash("scale", new Vector3(0.4f, 0.4f, 1), "time", 0.4f, "easetype", iTween.EaseType.easeInOutBack));
        yield return new WaitForSeconds(0.3f);

        barrier_a.GetComponent<barrier>().Open();
        barrier_b.GetComponent<barrier>().Open();

        yield return new WaitForSeconds(barrier_time);

        barrier_a.GetComponent<barrier>().Close();
        barrier_b.GetComponent<barrier>().Close();
        yield return new WaitForSeconds(1.5f);

        iTween.ScaleTo(barrier_a.gameObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(barrier_b.gameObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        barrier_a.GetComponent<barrier>().Blow();
        barrier_b.GetComponent<barrier>().Blow();



        // Each barrier cycle ends by clearing all elements and adding their count to the score.
        Destroy_Elems();

        barriers_ready = false;

        yield return new WaitForSeconds(1f);
        if (auto_generate_barrier)
        {
            StartCoroutine("Generate_Barrier");
        }
    }


    //Teleports
    public void _Generate_Teleports(bool b, bool auto = true, float _time = 25)
    {
        teleport_time = _time;
        auto_generate_teleport = auto;

        if (b)
        {
            StartCoroutine("Generate_Teleport");
        }
        else
        {
            StopCoroutine("Generate_Teleport");
            teleports_ready = false;
        }
    }


    //Destruct
    public void Blow_Teleports()
    {
        teleport_a.GetComponent<teleport>().blow();
        teleport_b.GetComponent<teleport>().blow();
    }



    /// <summary>
    /// One teleport cycle. The pair is placed, marked _active and grown, then after teleport_time
    /// made inactive and shrunk to zero. With the default 25 s a new cycle starts 25.4 s after this
    /// one began.
    /// </summary>
    IEnumerator Generate_Teleport()
    {
        teleports_ready = true;

        float x1 = bar_tel_x[Random.Range(0, 4)];
        float y1 = teleport_y[Random.Range(0, 4)];
        float x2 = bar_tel_x[Random.Range(0, 4)];
        float y2 = teleport_y[Random.Range(0, 4)];

        // Compares the x values, not the indices, so only equal positions are re-rolled.
        // Neighbouring columns are allowed here, unlike for barriers.
        while (x2 == x1)
        {
            x2 = bar_tel_x[Random.Range(0, 4)];
        }

        Vector3 vec1 = new Vector3(x1, 0, y1);
        Vector3 vec2 = new Vector3(x2, 0, y2);

        teleport_a.position = vec1;
        teleport_b.position = vec2;
        teleport_a.GetComponent<teleport>()._active = true;
        teleport_b.GetComponent<teleport>()._active = true;

        iTween.ScaleTo(teleport_a.gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(teleport_b.gameObject, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack));

        yield return new WaitForSeconds(teleport_time);

        teleport_a.GetComponent<teleport>()._active = false;
        teleport_b.GetComponent<teleport>()._active = false;

        iTween.ScaleTo(teleport_a.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.4f, "easetype", iTween.EaseType.easeInOutBack));
        iTween.ScaleTo(teleport_b.gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.4f, "easetype", iTween.EaseType.easeInOutBack));

        teleports_ready = false;
        yield return new WaitForSeconds(0.4f);
        if (auto_generate_teleport)
        {
            StartCoroutine("Generate_Teleport");
        }
    }



    /// <summary>
    /// Blows and destroys every child of elem_container and adds one point per element through
    /// Update_SCORE with false. An empty container still reports a score of 0.
    /// </summary>
    void Destroy_Elems()
    {
        int score = 0;

        if (elem_container.childCount > 0)
        {
            foreach (Transform elem in elem_container)
            {
                Element E = elem.GetComponent<Element>();
                E.Blow();
                E.Destruct();

                ++score;
            }
        }

        g_manager.Update_SCORE(score, false);
    }



    //Mode Toggle
    public IEnumerator _Switch()
    {
        // The 0.3 s delay comes before the interval and target are chosen. The next mode is fixed
        // now, before the 25–35 s wait begins.
        yield return new WaitForSeconds(0.3f);

        next_mode_time = Random.Range(25f, 35f);

        // mode_index is the current mode in the switch's own numbering below.
        int mode_index = System.Array.IndexOf(new[] { Mode_Type.classic, Mode_Type.madness, Mode_Type.shoot, Mode_Type.barrier, Mode_Type.teleport, Mode_Type.catcher }, Game_Manager._mode);
        int next_index = mode_index;

        // Re-rolls until the target differs from the current mode, so a switch always changes
        // mode.
        while (next_index == mode_index)
        {
            next_index = Random.Range(0, 5);
        }

        yield return new WaitForSeconds(next_mode_time);

        // A pause holds the switch until play resumes; only a game over ends the rotation.
        while (In_Game_Menu.is_pause)
            yield return new WaitForSeconds(1f);

        if (!Game_Manager.game_ready)
        {
            yield break;
        }


            // Swap mode and generation are stopped first. Then, 2 s later, the remaining elements
            // are cleared and scored before Detach tears down the old mode.
            swap_mode_enabled = false;
        g_manager.Stop_Gen();

        yield return new WaitForSeconds(2f);

        Destroy_Elems();
        Detach();

        // Fades out with false, runs the camera speed-in and boost, then fades back in with true.
        // About 5.6 s pass between the fade-out and the new mode being applied.
        effect_manager.Gradient_Fade_Double(false);



        yield return new WaitForSeconds(1f);

        b_manager.Camera_Anim.Play("camera_speed_in");

        yield return new WaitForSeconds(0.6f);

        b_manager.Boost();

        yield return new WaitForSeconds(2f);

        effect_manager.Gradient_Fade_Double(true);

        // Resets the wave counter before the new mode is applied and generation restarts.
        Game_Manager.wave_count = 0;

        switch (next_index)
        {
            case 0:
                Classic_Mode();

                break;
            case 1:
                Madness_Mode();

                break;
            case 2:
                Shoot_Mode();

                break;
            case 3:
                Escape_Mode();

                break;
            case 4:
                Teleport_Mode();

                break;
            case 5:
                Throw_Mode();

                break;
        }


        // Attach reads the _mode that the chosen mode method has just set. Generation resumes 1 s
        // later, then the coroutine restarts itself by name for the next switch.
        Attach();

        yield return new WaitForSeconds(1f);

        g_manager.Start_Gen();


        StartCoroutine("_Switch");

    }
}
