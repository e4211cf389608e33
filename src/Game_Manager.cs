/*
 * Runs one play session of a column-matching game: it spawns elements into columns on a timer,
 * reads mouse or touch input to drag, shoot or slice them, and fires timed events that swap
 * matchers, flip gravity and start slow motion. Most shared state lives in static fields (speed,
 * spawn timing, gravity direction, wave kind, wave count) that other components can read. Start
 * fixes the first gravity direction, then Start_GAME launches two self-restarting coroutines,
 * Generate_Elements and Increase. Both are started by string name, which lets Pause, Game Over and
 * Stop_Gen stop them with StopCoroutine on the same string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Spawn and swap indices come from Random.Range(0, 4), which yields 0 to 3, so _matchers, columns
/// and every prefab array need at least four entries.
/// </summary>
public class Game_Manager : MonoBehaviour
{ 
    [Space(25)]
	//ITEMS
	public Camera cam;
    public Matcher_Parent m_parent;
    public Effect_Manager eff_manager;
    public Modes_settings mode_settings;
    public In_Game_Menu UI;
    public Back_Manager back_manager;
    public Transform elems_container;
    public SLow_Effects slow_motion;
    public Spawn_Order order;
    /// <summary>
    /// Each matcher has a column_index and a _type; drops, boosts and spawning compare an element's
    /// _color with the _type of the matcher in the element's column.
    /// </summary>
    public Matcher[] _matchers;
    /// <summary>
    /// A column's position in this list is its lane number; IndexOf on a transform that is not
    /// listed returns -1.
    /// </summary>
    public List<Transform> columns;        //Lists all container columns
    /// <summary>
    /// Check receives the new and the previous column index, and only the first line that accepts
    /// them fades.
    /// </summary>
    public Game_Filed_Line[] game_field_lines;      //Line for visual effect

    public Transform spawn_up_point;   //The positions to which the elements will be generated
    public Transform spawn_down_point;
    /// <summary>
    /// Increase lowers this by spawn_step/3 each cycle and clamps it at min_spawn_time.
    /// </summary>
    public static float spawn_time;
    public static float increase_time;                       //Time to wait between increase-steps
    public static float speed_step;                    //How much speed will be added each increase-step
    public static float spawn_step;                    //How much spawn time will be added each increase-step
    public static float max_speed;                     //Max speed
    public static float min_spawn_time;                //Min spawn time

    /// <summary>
    /// Seconds between gravity flips while gravity points up; Direction copies this or
    /// time_grav_down into current_time_grav.
    /// </summary>
    public static float time_grav_up = 40;
    public static float time_grav_down = 17;
    /// <summary>
    /// Seconds since the last flip, compared against current_time_grav in Update.
    /// </summary>
    public static float time_grav;
    /// <summary>
    /// Increase raises this and clamps it at max_speed. Pause sets it to 0, and Swap_Matchers holds
    /// it at 3 for the length of a swap.
    /// </summary>
    public static float global_speed;                      //Gloabal speed multiplies all elements speed
    public static bool game_ready;                         //Game starts when Elements spawned
    /// <summary>
    /// Direction sets this to 1 when direction is false and to -1 when it is true. It picks the
    /// spawn side and the y scale given to a dropped element.
    /// </summary>
    public static int global_direction;                //Current gravity direction
    /// <summary>
    /// Added to spawn_time for the wait between two spawns.
    /// </summary>
    public static float slow_mo_spawn_time;
    /// <summary>
    /// Picks the prefab set used by the next spawn: 1 to 15 are the numbered arrays, 16 is enemy,
    /// 17 is bomb and -1 is the tutorial element.
    /// </summary>
    public static int mode;
    /// <summary>
    /// Incremented once per Generate_Elements cycle and passed to Spawn_Order to choose the next
    /// wave kind.
    /// </summary>
    public static int wave_count;
    public static Mode_Type _mode;


	[Space(25)]
	public bool generate = false; //Turns on/off generator

	//VARIABLES
    private bool direction = false;                                         //Bool variable if its true than Gravity to down will be                    
	/// <summary>
	/// z position of m_parent.up or m_parent.down, whichever Direction chose last.
	/// </summary>
	private float gravity_destination;					//Destination parameter for the matchers                      
    /// <summary>
    /// Speed saved by Swap_Matchers before it slows everything to 3.
    /// </summary>
    private float last_speed = 0;
    /// <summary>
    /// Speed saved by Pause and restored by Resume; Swap_Matchers writes it instead of global_speed
    /// while the menu is paused.
    /// </summary>
    private float last_speed_pause = 0;
    private float time_swap = 0;
    private float time_slow = 0;
    /// <summary>
    /// Flip interval for the current direction, either time_grav_up or time_grav_down.
    /// </summary>
    private float current_time_grav;

	private bool swap_matchers = false;
	private bool swap_gravity = false;
    private int score = 0;
    /// <summary>
    /// Unlike score, this is never zeroed by the reset flag of Update_SCORE; only Start_GAME and
    /// Continue set it to 0.
    /// </summary>
    private int real_score = 0;

    private Collider shoot_elem_col;
    private RaycastHit hit1;
    private RaycastHit hit2;
	/// <summary>
	/// The selected element in the drag modes; it is set on press and cleared on release, so it is
	/// non-null only during a drag.
	/// </summary>
	private Collider current_el_col;
	private LayerMask lm_el;
	private LayerMask lm_column;
	/// <summary>
	/// Column under the pointer at press; a press whose raycast misses the column layer keeps the
	/// previous value.
	/// </summary>
	private Collider first_column;
	/// <summary>
	/// Latest column under the pointer while the button is held.
	/// </summary>
	private Collider last_column;
	/// <summary>
	/// Column the element was last moved into; a change from it to last_column counts as a step
	/// left or right.
	/// </summary>
	private Collider new_column;
	private Vector3 first_touch;
	private Vector3 last_touch;
	private Vector3 m_pos;
    /// <summary>
    /// Matcher indices chosen by the current Swap_Matchers run.
    /// </summary>
    private int _rnd_a_swap;
    private int _rnd_b_swap;

	[Space(50)]
	//GENERATOR GameObjects and Vector3 Position
	public GameObject[] elements_pref;
    public GameObject[] elements_pref_2;
    public GameObject[] elements_pref_3;
    public GameObject[] elements_pref_4;
    public GameObject[] elements_pref_5;
    public GameObject[] elements_pref_6;
    public GameObject[] elements_pref_7;
    public GameObject[] elements_pref_8;
    public GameObject[] elements_pref_9;
    public GameObject[] elements_pref_10;
    public GameObject[] elements_pref_11;
    public GameObject[] elements_pref_12;
    public GameObject[] elements_pref_13;
    public GameObject[] elements_pref_14;
    public GameObject[] elements_pref_15;

    public GameObject[] elements_pref_enemy;
    public GameObject[] elements_pref_bomb;

    /// <summary>
    /// Spawned only in tutorial mode, and only while the element container is empty.
    /// </summary>
    public GameObject elem_tutor;

    /// <summary>
    /// Combo_Collect runs on a matched drop only while this is true.
    /// </summary>
    public static bool combo_ready;
    /// <summary>
    /// Number of matched drops in a row that land in the same zone; 3 shows the combo text.
    /// </summary>
    private int combo_status = 0;
    /// <summary>
    /// Zone of the last matched drop: 3, 2 or 1, set by Combo_Collect from the drop's z and the
    /// gravity direction.
    /// </summary>
    private int combo_mode = 0;

    //BASIC FUNCTIONS

    void Start()
    {
        lm_el = 1 << 8;      //Detect elements
        lm_column = 1 << 9;  //Detect columns
        combo_status = 0;

        // Cleared before Start_GAME so that it calls mode_settings.Attach and not Attach_Scenario.
        _Settings.scenario_enabled = false;
        
        // Init_Modes returns the direction value, and Direction inverts it at once. For example,
        // false becomes true, which gives global_direction -1 and the down destination.
        direction = mode_settings.Init_Modes();
        Direction();
		// Places the matcher parent at the chosen destination before the first spawn.
		m_parent.Set_Pos(gravity_destination, 0f);

		Start_GAME();
        Analytics_Manager.StartGameEvents(_mode);
	}

    void Update()
    {
        // Pointer converted to world space 30 units from the camera; its x at press and release
        // tells a swipe apart from a drag.
        m_pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 30f));

		//TOUCH DETECTION FOR CLASSIC AND MADNESS MODE

		if(game_ready && _mode !=  Mode_Type.shoot && _mode != Mode_Type.catcher)
		{
			// Press: an element must be hit first, and only then is the column under the pointer
			// recorded and the element selected.
			if(Input.GetMouseButtonDown(0))
			{
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit1, 100f, lm_el))				//Raycast to detect Electron
				{
					current_el_col = hit1.collider;
				}

				if(current_el_col != null)
				{
					if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit2, 100f, lm_column))		//Raycast to detect Column
					{
						first_column = hit2.collider;
					}
                    first_touch = m_pos;									//Detection of first touch point by mouse into ScreenSpace and converting to 2D space vector
					new_column = first_column;
					Element elem1 = current_el_col.GetComponent<Element>();			//Call selection function if all checks is passed
					elem1.Select(this);
                    eff_manager.ReSet_Selection_Particle(elem1.transform.position, new Color(elem1.main_color.r, elem1.main_color.g, elem1.main_color.b, 1f), true);   //Create sparkle particle
				}
			}
		}
				
		// Runs in every mode, but only the press block above, which skips shoot and catcher, ever
		// sets current_el_col.
		if(game_ready && current_el_col != null)
		{
			if(Input.GetMouseButton(0))		//Drag
			{
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit1, 100f, lm_column))		//Raycast to detect Column last detection
				{
					last_column = hit1.collider;
				}
				
				if(last_column != null && current_el_col.GetComponent<Element>().can_drag)
				{
					// Only x snaps to the column; y is forced to 0 and z is kept, so the element
					// keeps moving along its lane.
					current_el_col.transform.position = new Vector3(last_column.transform.position.x, 0f, current_el_col.transform.position.z); //Update transforms position
					if(new_column != last_column)   //Position changed
					{
						// Comparing world x of the two columns gives the step direction, whatever
						// their order in the list.
						if(last_column.transform.position.x > new_column.transform.position.x)
						{
							Element elem = current_el_col.GetComponent<Element>();
							elem.ToRight();
						}
						else
						{
							Element elem = current_el_col.GetComponent<Element>();
							elem.ToLeft();
						}

						for(int i = 0; i < game_field_lines.Length; i++)
						{
							if(game_field_lines[i].Check(columns.IndexOf(last_column.transform), columns.IndexOf(new_column.transform)))
							{
								game_field_lines[i].Fade(); //Line effect
								break;
							}
						}
					
						new_column = last_column;	//Save moving to left or right (for further effects)
						Audio_Manager._Play(3, 0.65f);
					}
				}	
			}
			if((Input.GetMouseButtonUp(0)))		//Drop
			{
				// y scale becomes -global_direction, so direction -1 gives a scale of (1, 1, 1)
				// and direction 1 gives (1, -1, 1).
				current_el_col.transform.localScale = new Vector3(1, -1 * global_direction, 1);
				Element elem = current_el_col.GetComponent<Element>();
				last_touch = m_pos; //Detection of last touch point
				
				// Swipe inside one column: the pointer ends in the same column it started in but
				// moved more than 0.4 units sideways. For example, a press at x 1.0 and a release
				// at x 1.5 move the element one column to the right, unless it is already in the
				// last column.
				if(last_column == first_column && Mathf.Abs(first_touch.x - last_touch.x) > 0.4f && elem.can_drag)
				{
					int ind;
					if(first_touch.x < last_touch.x)
					{
						ind = columns.IndexOf(last_column.transform);
						if(ind != columns.Count-1)
						{
							current_el_col.transform.position = new Vector3(columns[ind + 1].transform.position.x, 0f, current_el_col.transform.position.z); //Update transforms position
							Audio_Manager._Play(3, 1f);
							int ind2 = ind + 1;

							// Every matcher in the target column with the element's colour calls
							// Boost, so two such matchers would boost twice.
							for(int i = 0; i < _matchers.Length; i++)
							{
								if(_matchers[i].column_index == ind2 && _matchers[i]._type == elem._color)
								{
									elem.Boost();
								}
							}
						}
					}
					else if(first_touch.x > last_touch.x)
					{
						ind = columns.IndexOf(last_column.transform);
						if(ind != 0)
						{
							current_el_col.transform.position = new Vector3(columns[ind - 1].transform.position.x, 0f, current_el_col.transform.position.z); //Update transforms position
							Audio_Manager._Play(3, 1f);
							int ind2 = ind - 1;

							for(int i = 0; i < _matchers.Length; i++)
							{
								if(_matchers[i].column_index == ind2 && _matchers[i]._type == elem._color)
								{
									elem.Boost();
								}
							}
						}
					}
				}

                // Only a drag that ends in a different column can boost here and feed the combo,
                // with the element's z as the drop depth.
                if (last_column != first_column)//CHECK COMBO
                {
                    int ind = columns.IndexOf(last_column.transform);
                    for (int i = 0; i < _matchers.Length; i++)
                    {
                        if (_matchers[i].column_index == ind && _matchers[i]._type == current_el_col.GetComponent<Element>()._color)
                        {
                            elem.Boost();

                            // Combo_Collect may raise combo_status to 3 on this drop, which shows
                            // the combo text for the current zone.
                            if (combo_ready)
                            {
                                Combo_Collect(elem.transform.position.z);
                                if (combo_status == 3)
                                {
                                    eff_manager.Create_Combo_Text(elem.transform.position, elem, combo_mode);                                        
                                }
                            }
                        }
                    }
                }

                current_el_col = null;	//Clear current collider
			}
		}

        //SHOOTING MODE
        if (_mode == Mode_Type.shoot && Input.touchCount <= 2)
		{
			// Frames with more than two touches are skipped. Each touch that begins this frame is
			// raycast against the element layer.
			for(int i = 0; i < Input.touches.Length; i++)
			{
					if(Input.touches[i].phase == TouchPhase.Began)
					{
                        // Cleared first so a missed raycast cannot shoot the element hit by an
                        // earlier touch.
                        shoot_elem_col = null;
                        RaycastHit hit;                        
				        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hit, 100f, lm_el))				//Raycast to detect Electron
				        {            
                            shoot_elem_col = hit.collider;
				        }

                        if (shoot_elem_col != null)
                        {
                            Element a = shoot_elem_col.GetComponent<Element>();
                            a.Shoot_This(this);
                            eff_manager.ReSet_Selection_Particle(a.transform.position, new Color(a.main_color.r, a.main_color.g, a.main_color.b, 1f), true);
                            // Every element hit scores one point, whatever the element does with
                            // Shoot_This.
                            Update_SCORE(1); //Game Score +=1
                        }
				    }
			}
		}

        //CATCHER MODE
        if (_mode == Mode_Type.catcher && Input.touchCount <= 2)
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    RaycastHit hit;
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[i].position), out hit, 100f, lm_el))				//Raycast to detect Electron
                    {
                        if (hit.collider != null)
                        {
                            Element a = hit.collider.GetComponent<Element>();
                            // The coroutine runs on the element's own MonoBehaviour, so Unity
                            // stops it if that element is destroyed or disabled.
                            a.StartCoroutine(a.Slice(this));
                            eff_manager.ReSet_Selection_Particle(a.transform.position, new Color(a.main_color.r, a.main_color.g, a.main_color.b, 1f), true);
                            Update_SCORE(1); //Game Score +=1
                        }
                    }
                }
            }
        }

		////////////DISPLAY//////////////

		//Timers

		if(game_ready)
		{
			// Timers advance only while game_ready, so pausing and game over freeze them.
			time_swap += Time.deltaTime;
			time_grav += Time.deltaTime;
			time_slow += Time.deltaTime;
			
			if(Modes_settings.swap_mode_enabled)
			{
                // A swap fires 25 seconds after the last swap, gravity flip or slow motion, since
                // all three reset time_swap.
                if (time_swap >= 25f)
                {
                    StartCoroutine(Swap_Matchers());
                    time_swap = 0;
                }
			}
			
			if(Modes_settings.grav_mode_enabled)
			{
                if (time_grav >= current_time_grav)
                {
                    StartCoroutine(Change_Gravity());
                    time_grav = 0;
                    // Resetting time_swap keeps a swap at least 25 seconds away from a gravity
                    // flip.
                    time_swap = 0;
                }
			}

            if(Modes_settings.slow_mode_enabled)
            {
                // Slow motion fires every 45 seconds of play and also pushes the next swap back.
                if (time_slow >= 45f)
                {
                    StartCoroutine(slow_motion.Start_Slow(false));
                    time_slow = 0;
                    time_swap = 0;
                }
            }
        }

        // Runs every frame, including frames where game_ready is false.
        Analytics_Manager.Count_Timer(Time.deltaTime);
	}

    /// <summary>
    /// Each cycle waits increase_time, then applies one step and restarts itself by name while the
    /// game runs, so StopCoroutine("Increase") can end the chain. For example, a speed_step of 0.6
    /// adds 0.2 to global_speed and 0.18 to Back_Manager.speed, which is capped at 15.
    /// </summary>
    IEnumerator Increase()
    {
        yield return new WaitForSeconds(increase_time);
        global_speed += speed_step/3;
		spawn_time -= spawn_step/3;
        Back_Manager.speed += speed_step * 0.3f;
        if(Back_Manager.speed > 15)
        {
            Back_Manager.speed = 15;
        }

		if(global_speed > max_speed)
		{
			global_speed = max_speed;
		}

		if(spawn_time < min_spawn_time)
		{
			spawn_time = min_spawn_time;
		}

		if(game_ready)
		{
			StartCoroutine("Increase");
		}

    }

	//OTHER FUNCTIONS

	public void Start_GAME(bool restart = false)
	{
		// game_ready and generate must be true before the coroutines start, because
		// Generate_Elements and Increase only restart themselves while these flags hold.
		game_ready = true;
		generate = true;
        wave_count = 0;

		time_grav = 0;
		time_swap = 0;
        time_slow = 0;
		
		m_parent.Activate_Borders(false);
		// Clears the matcher parent and sends it to the current gravity destination.
		StartCoroutine(m_parent.Reset(true, gravity_destination, 0f));
		// The first spawn has no delay here; Resume waits spawn_time instead.
		StartCoroutine("Generate_Elements", 0f);

		StartCoroutine("Increase");

        real_score = 0;
        // Adding 0 with reset true sets score to 0 and pushes that value to the UI and
        // Check_Score.
        Update_SCORE(0, true);
        back_manager.Reset();
        UI.Enable_Pause_btn(true);
        //Mode Manager
        if (!_Settings.scenario_enabled)
        {
            mode_settings.Attach();          
        }
        else
        {           
            mode_settings.Attach_Scenario();
        }
        _Settings.Check_Tutor_State();     

        // Only an explicit restart sends the restart analytics event; the first start sends
        // StartGameEvents from Start.
        if(restart)
        {
            Analytics_Manager.RestartGameEvents(_mode);
        }
	}

    public void Pause()
    {
        game_ready = false;
        generate = false;
        // Stopping by name also ends any wait the chain is in, so no spawn or speed step lands
        // during the pause.
        StopCoroutine("Generate_Elements");
        StopCoroutine("Increase");
        // Speed is stored before it is zeroed so Resume can restore it. Resume starts Increase
        // again.
        last_speed_pause = global_speed;
        global_speed = 0;
        back_manager.Pause();  
        Analytics_Manager.Pause_Timer();
    }

    public void Resume()
    {
        game_ready = true;
        generate = true;

        global_speed = last_speed_pause;
        StartCoroutine("Increase");
        // The first spawn after a resume waits a full spawn_time.
        StartCoroutine("Generate_Elements", spawn_time);
        back_manager.Resume();
        Analytics_Manager.Resume_Timer();
    }

    /// <summary>
    /// Same sequence as Start_GAME, but score is kept and the background is resumed rather than
    /// reset; only real_score is zeroed.
    /// </summary>
    public void Continue()
    {
        game_ready = true;
        generate = true;

        time_grav = 0;
        time_swap = 0;
        time_slow = 0;

        m_parent.Activate_Borders(false);
        StartCoroutine(m_parent.Reset(true, gravity_destination, 0f));
        StartCoroutine("Generate_Elements", 0f);

        StartCoroutine("Increase");

        real_score = 0;
        back_manager.Resume();
        UI.Enable_Pause_btn(true);
        //Mode Manager
        if (!_Settings.scenario_enabled)
        {
            mode_settings.Attach();
        }
        else
        {
            mode_settings.Attach_Scenario();
        }

        Analytics_Manager.ContGameEvents(_mode);
    }

	public void _Game_OVER()
	{
		game_ready = false;
		generate = false;
		StopCoroutine("Increase");
		StopCoroutine("Generate_Elements");
        
        // The container is found by name, and Destruct is called on every child, each of which
        // needs an Element component.
        GameObject elem_container = GameObject.Find("_Elements_Container");
        foreach(Transform t in elem_container.transform)
        {
            t.GetComponent<Element>().Destruct();          
        }

        // Init_Modes and this line both store a value that Direction then inverts, so the next
        // game starts with the same gravity as Start gives.
        direction = mode_settings.direction;
        Direction();
        // Reports the final score with the extra flag set to true, unlike the per-point calls in
        // Update_SCORE.
        Game_Center_MANAGER.Check_Score(score, true);
        back_manager.Pause();
        UI.Enable_Pause_btn(false);

        Audio_Manager._Play(2, 0.2f);
        Camera_shake.Shake();

        StartCoroutine(Late_Over());
        Analytics_Manager.GameOverEvents(_mode, score);
	}

    /// <summary>
    /// Detaches the mode after 0.5 seconds and shows the game over menu one second later, 1.5
    /// seconds after game over in all.
    /// </summary>
    IEnumerator Late_Over()
    {
        yield return new WaitForSeconds(0.5f);
        mode_settings.Detach();
        yield return new WaitForSeconds(1f);
        UI.Show_Game_Over_Menu(true);
    }

	public IEnumerator Generate_Elements(float t = 0)
	{
        // Initial delay: 0 from Start_GAME and Start_Gen, and spawn_time from Resume.
        yield return new WaitForSeconds(t);

        // Integer Random.Range excludes its upper bound, so both values fall between 0 and 3.
        int rnd_1 = Random.Range(0, 4); 		//Random spawn point
		int rnd_2 = Random.Range(0, 4); 		//Random electron/element index
		Vector3 vec = Vector3.zero;

        bool _break = false;

        // Re-rolls the prefab until its colour differs from the _type of the matcher in the spawn
        // column. For example, if column 2's matcher matches prefab 1 and rnd_2 is 1, a new index
        // is drawn.
        while(!_break)
        {
            for (int i = 0; i < _matchers.Length; i++)
            {
                if (_matchers[i].column_index == rnd_1)
                {
                    if (elements_pref[rnd_2].GetComponent<Element>()._color == _matchers[i]._type)
                    {
                        rnd_2 = Random.Range(0, 4); //Re-generating
                    }
                    else
                    {
                        _break = true;
                    }
                }
            }
        }

        //Mode-order update
        if(_mode == Mode_Type.classic || _mode == Mode_Type.madness)
        {
            // Each mode type reads its own Spawn_Order sequence at the current wave_count; any
            // other mode type keeps the previous wave kind.
            mode = order.GET_MODE(wave_count);
        }
        else if(_mode == Mode_Type.shoot)
        {
            mode = order.GET_MODE_2(wave_count);
        }
        else if(_mode == Mode_Type.barrier)
        {
            mode = order.GET_MODE_3(wave_count);
        }
        else if (_mode == Mode_Type.teleport)
        {
            mode = order.GET_MODE_4(wave_count);
        }
        else if(_mode == Mode_Type.catcher)
        {
            mode = order.GET_MODE_5(wave_count);
            // Catcher always spawns from the down point, whatever the gravity direction is.
            global_direction = 1;
        }
        

        // Elements spawn on the side opposite the gravity: direction -1 uses spawn_up_point's z
        // and direction 1 uses spawn_down_point's z, both at the chosen column's x and y 0.
        if (global_direction == -1)
        {
            vec = new Vector3(columns[rnd_1].position.x, 0f, spawn_up_point.position.z);
        }
        else if (global_direction == 1)
        {
            vec = new Vector3(columns[rnd_1].position.x, 0f, spawn_down_point.position.z); 
        }

        // The tutorial overrides the Spawn_Order result for classic mode only.
        if (_Settings.is_tutor && _mode == Mode_Type.classic)
        {
            mode = -1;
        }

        // Values outside 1 to 17 and -1 spawn nothing, but wave_count still advances below.
        switch (mode)
        {
            case 1:
                GameObject obj1 = Instantiate(elements_pref[rnd_2]);
                obj1.transform.position = vec;
                obj1.transform.SetParent(elems_container);
                break;
            case 2:
                GameObject obj2 = Instantiate(elements_pref_2[rnd_2]);
                obj2.transform.position = vec;
                obj2.transform.SetParent(elems_container);
                break;
            case 3:
                GameObject obj3 = Instantiate(elements_pref_3[rnd_2]);
                obj3.transform.position = vec;
                obj3.transform.SetParent(elems_container);
                break;
            case 4:
                GameObject obj4 = Instantiate(elements_pref_4[rnd_2]);
                obj4.transform.position = vec;
                obj4.transform.SetParent(elems_container);
                break;
            case 5:
                GameObject obj5 = Instantiate(elements_pref_5[rnd_2]);
                obj5.transform.position = vec;
                obj5.transform.SetParent(elems_container);
                break;
            case 6:
                GameObject obj6 = Instantiate(elements_pref_6[rnd_2]);
                obj6.transform.position = vec;
                obj6.transform.SetParent(elems_container);
                break;
            case 7:
                GameObject obj7 = Instantiate(elements_pref_7[rnd_2]);
                obj7.transform.position = vec;
                obj7.transform.SetParent(elems_container);
                break;
            case 8:
                GameObject obj8 = Instantiate(elements_pref_8[rnd_2]);
                obj8.transform.position = vec;
                obj8.transform.SetParent(elems_container);
                break;
            case 9:
                GameObject obj9 = Instantiate(elements_pref_9[rnd_2]);
                obj9.transform.position = vec;
                obj9.transform.SetParent(elems_container);
                break;
            case 10:
                GameObject obj10 = Instantiate(elements_pref_10[rnd_2]);
                obj10.transform.position = vec;
                obj10.transform.SetParent(elems_container);
                break;
            case 11:
                GameObject obj11 = Instantiate(elements_pref_11[rnd_2]);
                obj11.transform.position = vec;
                obj11.transform.SetParent(elems_container);
                break;
            case 12:
                GameObject obj12 = Instantiate(elements_pref_12[rnd_2]);
                obj12.transform.position = vec;
                obj12.transform.SetParent(elems_container);
                break;
            case 13:
                GameObject obj13 = Instantiate(elements_pref_13[rnd_2]);
                obj13.transform.position = vec;
                obj13.transform.SetParent(elems_container);
                break;
            case 14:
                GameObject obj14 = Instantiate(elements_pref_14[rnd_2]);
                obj14.transform.position = vec;
                obj14.transform.SetParent(elems_container);
                break;
            case 15:
                GameObject obj15 = Instantiate(elements_pref_15[rnd_2]);
                obj15.transform.position = vec;
                obj15.transform.SetParent(elems_container);
                break;
            case 16:
                GameObject obj16 = Instantiate(elements_pref_enemy[rnd_2]);
                obj16.transform.position = vec;
                obj16.transform.SetParent(elems_container);
                break;
            case 17:
                GameObject obj17 = Instantiate(elements_pref_bomb[rnd_2]);
                obj17.transform.position = vec;
                obj17.transform.SetParent(elems_container);
                break;
            case -1://TUTOR
                // A tutorial element appears only after the previous one is gone, in column 0 at
                // the down point.
                if(elems_container.childCount == 0)
                {
                    Vector3 v2 = new Vector3(columns[0].position.x, 0f, spawn_down_point.position.z);
                    GameObject obj101 = Instantiate(elem_tutor);
                     obj101.transform.position = v2;
                    obj101.transform.SetParent(elems_container);
                }
                // Set to 0 so the increment below leaves wave_count at 1 on every tutorial cycle.
                wave_count = 0;
                break;
        }

        wave_count += 1;
        // Next cycle waits spawn_time plus slow_mo_spawn_time, then restarts by name only if
        // generation is still on.
        yield return new WaitForSeconds(spawn_time + slow_mo_spawn_time);
        if(generate) 
        {
            StartCoroutine("Generate_Elements", 0);
        }
    }

    //VARIOUS EFFECTS AND MODES

    public IEnumerator Swap_Matchers()
    {
        // Speed is saved so it can be restored after the swap, or handed to Resume if the game
        // pauses first.
        last_speed = global_speed;
        global_speed = 3f; //All objects slow

        int rnd_a = Random.Range(0, 4);
        int rnd_b = Random.Range(0, 4);

        // Re-rolls until the two matchers differ, so a swap always moves two of them.
        while(rnd_a == rnd_b)
        {
            rnd_b = Random.Range(0, 4);
        }

        _matchers[rnd_a].collector.Emit(true);
        _matchers[rnd_b].collector.Emit(true);

        _rnd_a_swap = rnd_a;
        _rnd_b_swap = rnd_b;

        StartCoroutine(Attention(1.5f, _rnd_a_swap, _rnd_b_swap));

        // The whole swap takes 2.5 seconds: 1.5 seconds of attention, then the lasers, 0.5 seconds
        // to the sound and 0.5 seconds more to the actual swap.
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(_matchers[_rnd_a_swap].Laser_Anim());
        StartCoroutine(_matchers[_rnd_b_swap].Laser_Anim());
        yield return new WaitForSeconds(0.5f);
        Audio_Manager._Play(5, 0.2f);
        yield return new WaitForSeconds(0.5f);
        // While paused, the saved speed comes back at Resume.
        if(In_Game_Menu.is_pause)
        {
            last_speed_pause = last_speed;
        }
        else
        {
            global_speed = last_speed;
        }
        // A game over during the wait cancels the swap.
        if(game_ready)
        {
            Swap_Elements(_matchers[rnd_a].transform, _matchers[rnd_b].transform);
        }

    }

    /// <summary>
    /// Swaps the two column indices at once and then tweens only local x over 0.4 seconds, so
    /// matching logic already sees the new columns while the matchers are still moving.
    /// </summary>
    private void Swap_Elements(Transform first, Transform last)
    {
		int t;
		Vector3 v;
		Vector3 last_pos;
		
		t = first.GetComponent<Matcher>().column_index;
		first.GetComponent<Matcher>().column_index = last.GetComponent<Matcher>().column_index;
		last.GetComponent<Matcher>().column_index = t;
		
		v = first.localPosition;
		last_pos = last.localPosition;
		
        iTween.MoveTo(first.gameObject, iTween.Hash("x", last_pos.x, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(last.gameObject, iTween.Hash("x", v.x, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutCubic));
    }

	/// <summary>
	/// Borders go up and all four matchers flash for one second while the camera shakes for 1.8
	/// seconds. The direction then flips, the matcher parent moves over 0.8 seconds, and borders
	/// drop 1.1 seconds later, 2.1 seconds after the start.
	/// </summary>
	public IEnumerator Change_Gravity()
	{
		m_parent.Activate_Borders(true);
        StartCoroutine(Attention(1, 0, 1, 2, 3));

        iTween.ShakePosition(cam.gameObject, new Vector3(0.2f, 0.2f, 0.2f), 1.8f);

        for (int i = 0; i < _matchers.Length; i++)
        {
            _matchers[i].collector.Emit(true);
            StartCoroutine(_matchers[i].Trail_Enabler());
        }

		yield return new WaitForSeconds(1.0f);
		// Direction also picks the next flip interval, which Update reads through
		// current_time_grav.
		Direction();
		m_parent.Set_Pos(gravity_destination, 0.8f);
		Audio_Manager._Play(4, 0.5f);
		yield return new WaitForSeconds(1.1f);
		m_parent.Activate_Borders(false);
	}

    /// <summary>
    /// Both branches test the toggled value, so exactly one of them runs. False gives
    /// global_direction 1, the up destination and time_grav_up; true gives -1, the down destination
    /// and time_grav_down.
    /// </summary>
    private void Direction()
    {
        direction = !direction;                                             //Changing direction to gravity

        if (!direction)
        {
            global_direction = 1;                                           //Constant value for up direction
                                     
            gravity_destination = m_parent.up.position.z;              
            current_time_grav = time_grav_up;
            eff_manager.Gradient_Fade(false);
        }

        if (direction)
        {                                      
            global_direction = -1;
     
            gravity_destination = m_parent.down.position.z;            //Destination for objects which will attach to the destination matcher
            current_time_grav = time_grav_down;
            eff_manager.Gradient_Fade(true);
        }

    }

	/// <summary>
	/// -1 skips a slot, so one call can flash two matchers, as in a swap, or all four, as in a
	/// gravity flip, and stop them together after duration seconds.
	/// </summary>
	private IEnumerator Attention(float duration, int a, int b = -1, int c = -1, int d = -1)
	{
		if(a != -1)
		{
			_matchers[a].Start_Attention ();
		}
		if(b != -1)
		{
			_matchers[b].Start_Attention ();
		}
		if(c != -1)
		{
			_matchers[c].Start_Attention ();
		}
		if(d != -1)
		{
			_matchers[d].Start_Attention ();
		}
		
		yield return new WaitForSeconds(duration);
		
		if(a != -1)
		{
			_matchers[a].Stop_Attention ();
		}
		if(b != -1)
		{
			_matchers[b].Stop_Attention ();
		}
		if(c != -1)
		{
			_matchers[c].Stop_Attention ();
		}
		if(d != -1)
		{
			_matchers[d].Stop_Attention ();
		}
	}

    //*********UPDATES

    public void Update_SCORE(int add_score, bool reset = false)
    {
        // Both counters grow first, and reset then zeroes only score. For example, Update_SCORE(5,
        // true) leaves score at 0 and adds 5 to real_score.
        score += add_score;
        real_score += add_score;
        if (reset)
        {
            score = 0;
        }
        UI.Update_Score_Text(score);
        Game_Center_MANAGER.Check_Score(score);
    }

    public int Get_Current_Score()
    {
        return score;
    }

    public int Get_Real_Score()
    {
        return real_score;
    }

    /// <summary>
    /// Stops the spawn chain but leaves generate unchanged; Start_Gen restarts it.
    /// </summary>
    public void Stop_Gen()
    {
        StopCoroutine("Generate_Elements");
    }

    public void Start_Gen()
    {
        // A Resume during a mode switch has already started a chain; only one may run.
        StopCoroutine("Generate_Elements");
        // The restarted chain spawns at once with no delay.
        StartCoroutine("Generate_Elements", 0f);
    }


    //Combo

    private void Combo_Collect(float y)
    {
        // Buckets the drop depth into zones that depend on gravity. With direction -1, z of 2 or
        // more is zone 3, -3 up to 2 is zone 2 and below -3 is zone 1. A drop in the same zone as
        // the last adds one, and a new zone starts at 1. Drops at z 2.5, 3 and 2.1 give statuses
        // 1, 2 and 3.
        if(global_direction == -1)
        {
            if (y >= 2)
            {
                if (combo_mode != 3)
                {
                    combo_status = 1;
                    combo_mode = 3;
                }
                else if (combo_mode == 3)
                {
                    combo_status += 1;
                }
            }

            if(y>= -3 && y < 2)
            {
                if (combo_mode != 2)
                {
                    combo_status = 1;
                    combo_mode = 2;
                }
                else if (combo_mode == 2)
                {
                    combo_status += 1;
                }
            }

            if (y < -3)
            {
                // Zone 1 never builds a combo; it clears the count.
                combo_mode = 1;
                combo_status = 0;
            }
        }
        else if (global_direction == 1)
        {
            // With direction 1 the zones are mirrored: z of -4.5 or less is zone 3, above -4.5 up
            // to 0.4 is zone 2, and above 0.4 is zone 1.
            if (y <= -4.5)
            {
                if (combo_mode != 3)
                {
                    combo_status = 1;
                    combo_mode = 3;
                }
                else if (combo_mode == 3)
                {
                    combo_status += 1;
                }
            }

            if (y <= 0.4 && y > -4.5)
            {
                if (combo_mode != 2)
                {
                    combo_status = 1;
                    combo_mode = 2;
                }
                else if (combo_mode == 2)
                {
                    combo_status += 1;
                }
            }

            if (y > 0.4f)
            {
                combo_mode = 1;
                combo_status = 0;
            }
        }
    }

    /// <summary>
    /// At exactly 3 matched drops it returns the zone and clears the count; otherwise it returns 1
    /// and leaves the count as it is.
    /// </summary>
    public int Combo_Check()
    {
        if(combo_status == 3)
        {
            combo_status = 0;
            if(combo_mode == 3)
            {
                return 3;
            }else if(combo_mode == 2)
            {
                return 2;
            }else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }
}
