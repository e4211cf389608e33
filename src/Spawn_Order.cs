/*
 * Chooses the next obstacle mode number for each wave, with one GET_MODE variant per game mode. At
 * wave 0 a variant writes its starting speed and spawn tuning into Game_Manager's static fields.
 * It also builds a weighted pool from Skin_Manager.Get_Selected_Indexes, and later calls rebuild
 * the pool after Skin_Manager raises selection_updated. Each call then draws from the pool,
 * adjusts speed_step and spawn_step by wave band, and spaces out enemy (16) and bomb (17) draws
 * through the shared rand_point counter.
 */
using UnityEngine;


public class Spawn_Order : MonoBehaviour {

	[SerializeField] private Modes_settings modes;
	[SerializeField] private Skin_Manager skin_manager;

	private int mode = 1;

	/// <summary>
	/// Empty until wave 0 or a selection change fills it; Random.Range(0, 0) returns 0, so a draw
	/// from the empty array throws.
	/// </summary>
	private int[] array;

	private int rnd  ;
	/// <summary>
	/// Counts calls since the last enemy or bomb. Starting at 2 lets the very first call draw one.
	/// </summary>
	private int rand_point;

	
	void Awake () {
		rand_point = 2;
		array = new int [0];

	}


	public int GET_MODE(int wave) {

		if (wave == 0) {
			//1-Strip, 2-Beat, 3-Plank, 4-Path_2, 5-Ring
			//6-Slit, 7-Super_wide, 8-Bridge, 9-Invisible
			//10-Wall, 11-Path1, 12-Path3

			//17-Bomb, 16-Enemy

			Game_Manager.increase_time = 0.5f;
			Game_Manager.global_speed = 3.0f;
			Game_Manager.speed_step = 0.07f;
			Game_Manager.max_speed = 12.0f;
			Game_Manager.spawn_time = 1.2f;
			Game_Manager.spawn_step = 0.016f;
			Game_Manager.min_spawn_time = 0.5f;
			Game_Manager.slow_mo_spawn_time = 0.0f;
			Game_Manager.time_grav_down = 17.0f;

			// Weights 3, 2, 2: with 12 items and 3 selected skins this gives 36 skin entries, 2
			// enemies and 2 bombs, so about 4 draws in 40 are hazards.
			array = skin_manager.Get_Selected_Indexes (3,2,2).ToArray ();
		}

	
		// The first 15 waves return mode 1. rand_point keeps counting meanwhile, so a hazard can
		// come up as early as wave 15.
		if (wave < 15) {
			rnd = 1;
		} else if (wave >= 15) {

			if (skin_manager.selection_updated) {
				skin_manager.selection_updated = false;
				array = skin_manager.Get_Selected_Indexes (3,2,2).ToArray ();
			}

			rnd = array [Random.Range (0, array.Length)];

		}
	
		//difficult
		if (wave >= 0 && wave < 5) {
			// At wave 0 this band at once replaces the 0.07 and 0.016 set above.
			Game_Manager.speed_step = 0.1f;
			Game_Manager.spawn_step = 0.015f;
		} else if (wave >= 5 && wave < 25) { 
			Game_Manager.speed_step = 0.14f;
			Game_Manager.spawn_step = 0.025f;

		} else if (wave >= 25 && wave < 50) {
			Game_Manager.speed_step = 0.16f;
			Game_Manager.spawn_step = 0.009f;

		} else if (wave >= 50 && wave < 100) {
			Game_Manager.speed_step = 0.007f;
			Game_Manager.spawn_step = 0.005f;			
		} else if (wave >= 100 && wave < 1000) {
			// Waves of 1000 and above match no band and keep the last values.
			Game_Manager.speed_step = 0.001f;			
			Game_Manager.spawn_step = 0.001f;			
		}

		rand_point ++;

		// Below 3, hazards are redrawn until a skin mode comes up; the loop ends because the pool
		// also holds skin entries.
		if (rand_point < 3) 
		{
			while (rnd == 16 || rnd == 17) {

				rnd = array [Random.Range (0, array.Length)];

			}
		}

		if (rand_point >= 3) { 

			if (rnd == 16 || rnd == 17) {

				// Resetting to 0 forbids hazards on the next two calls. Trace: 16 is drawn at
				// rand_point 3 and the counter resets to 0; the calls at 1 and 2 redraw, and the
				// call at 3 may draw a hazard again.
				rand_point = 0;
			
			}
		
		}

		mode = rnd;
		return mode;
	}


	public int GET_MODE_2(int wave) {

		if (wave == 0) {
			//1-Strip, 2-Beat, 3-Plank, 4-Path_2, 5-Ring
			//6-Slit, 7-Super_wide, 8-Bridge, 9-Invisible
			//10-Wall, 11-Path1, 12-Path3

			//17-Bomb, 16-Enemy

			Game_Manager.increase_time = 0.5f;
			Game_Manager.global_speed = 5.0f;
			Game_Manager.speed_step = 0.1f;
			Game_Manager.max_speed = 15.0f;
			Game_Manager.spawn_time = 0.4f;
			Game_Manager.spawn_step = 0.005f;
			Game_Manager.min_spawn_time =0.17f;
			Game_Manager.time_grav_down = 15.0f;

			// Weights 3, 0, 1 give bombs but no enemies in this mode.
			array = skin_manager.Get_Selected_Indexes (3,0,1).ToArray ();
		}

	
		if (skin_manager.selection_updated) {
			skin_manager.selection_updated = false;
			array = skin_manager.Get_Selected_Indexes (3,0,1).ToArray ();
		}


		rnd = array [Random.Range (0, array.Length)];

		mode = rnd;

		//difficult
		if (wave >= 0 && wave < 50) {
			// This overwrites the 0.1 set at wave 0. Waves 50 to 99, and 500 and above, match no
			// band and keep the previous values.
			Game_Manager.speed_step = 0.05f;
		} 

		if (wave >= 100 && wave < 200) {
			Game_Manager.spawn_step = 0.006f;
			Game_Manager.speed_step = 0.02f;
		}

		if (wave >= 200 && wave < 500) {
			Game_Manager.spawn_step = 0.002f;
			Game_Manager.speed_step = 0.002f;
		} 

		rand_point ++;

		if (rand_point < 3) 
		{
			while (rnd == 16 || rnd == 17) {

					rnd = array [Random.Range (0, array.Length)];
					
			}


		}

		if (rand_point >= 3) { 

			if (rnd == 16 || rnd == 17) {

				rand_point = 0;

			}

		}

		mode = rnd;
		return mode;
	}

	public int GET_MODE_3(int wave) {

		if (wave == 0) {
			//1-Strip, 2-Beat, 3-Plank, 4-Path_2, 5-Ring
			//6-Slit, 7-Super_wide, 8-Bridge, 9-Invisible
			//10-Wall, 11-Path1, 12-Path3

			//17-Bomb, 16-Enemy

			Game_Manager.increase_time = 0.5f;
			Game_Manager.global_speed = 3.0f;
			Game_Manager.speed_step = 0.08f;
			Game_Manager.max_speed = 6.0f;
			Game_Manager.spawn_time = 1.5f;
			Game_Manager.spawn_step = 0.01f;
			Game_Manager.min_spawn_time =0.6f;

			// Weights 3, 0, 0 add no hazards, so the spacing checks below never change a draw.
			array = skin_manager.Get_Selected_Indexes (3,0,0).ToArray ();
		}



		if (skin_manager.selection_updated) {
			skin_manager.selection_updated = false;
			array = skin_manager.Get_Selected_Indexes (3,0,0).ToArray ();
		}

		rnd = array [Random.Range (0, array.Length)];



		//difficult
		if (wave >= 0 && wave < 50) {
			Game_Manager.speed_step = 0.02f;
		} else if (wave >= 50 && wave < 100) {
			Game_Manager.speed_step = 0.003f;
			Game_Manager.spawn_step = 0.01f;
		} else if (wave >= 100 && wave < 200) {
			Game_Manager.speed_step = 0.001f;
			Game_Manager.spawn_step = 0.0015f;
		}
	

		rand_point ++;

		if (rand_point < 3) 
		{
			while (rnd == 16 || rnd == 17) {

				rnd = array [Random.Range (0, array.Length)];

			}
		}

		if (rand_point >= 3) { 

			if (rnd == 16 || rnd == 17) {

				rand_point = 0;

			}

		}

		mode = rnd;
		return mode;
	}

	public int GET_MODE_4(int wave) {

		if (wave == 0) {
			//1-Strip, 2-Beat, 3-Plank, 4-Path_2, 5-Ring
			//6-Slit, 7-Super_wide, 8-Bridge, 9-Invisible
			//10-Wall, 11-Path1, 12-Path3

			//17-Bomb, 16-Enemy

			Game_Manager.increase_time = 0.5f;
			Game_Manager.global_speed = 5.0f;
			Game_Manager.speed_step = 0.08f;
			Game_Manager.max_speed = 8.0f;
			Game_Manager.spawn_time = 1.3f;
			Game_Manager.spawn_step = 0.01f;
			Game_Manager.min_spawn_time =0.6f;

			// Weights 3, 2, 1 give enemies and fewer bombs.
			array = skin_manager.Get_Selected_Indexes (3,2,1).ToArray ();
		}

		if (skin_manager.selection_updated) {
			skin_manager.selection_updated = false;
			array = skin_manager.Get_Selected_Indexes (3,2,1).ToArray ();
		}

		rnd = array [Random.Range (0, array.Length)];



		//difficult
		if (wave >= 0 && wave < 50) {
			Game_Manager.speed_step = 0.02f;
		} else if (wave >= 50 && wave < 100) {
			Game_Manager.speed_step = 0.004f;
			Game_Manager.spawn_step = 0.01f;
		} else if (wave >= 100 && wave < 200) {
			Game_Manager.speed_step = 0.002f;
			Game_Manager.spawn_step = 0.003f;
		}
	

		rand_point ++;

		if (rand_point < 3) 
		{
			while (rnd == 16 || rnd == 17) {

				rnd = array [Random.Range (0, array.Length)];

			}
		}

		if (rand_point >= 3) { 

			if (rnd == 16 || rnd == 17) {

				rand_point = 0;

			}

		}

		mode = rnd;
		return mode;
	}


	public int GET_MODE_5(int wave) {

		// This variant returns a local pick and leaves rnd and mode unchanged.
		int x_mode = 0;

		if (wave == 0) {
			//1-Strip, 2-Beat, 3-Plank, 4-Path_2, 5-Ring
			//6-Slit, 7-Super_wide, 8-Bridge, 9-Invisible
			//10-Wall, 11-Path1, 12-Path3

			//17-Bomb, 16-Enemy

			Game_Manager.increase_time = 0.5f;
			Game_Manager.global_speed = 3.0f;
			Game_Manager.speed_step = 0.08f;
			Game_Manager.max_speed = 6.0f;
			Game_Manager.spawn_time = 0.5f;
			Game_Manager.spawn_step = 0.005f;
			Game_Manager.min_spawn_time =0.2f;

			// Weights 4, 1, 1 add more entries per selected skin than the other modes.
			array = skin_manager.Get_Selected_Indexes (4,1,1).ToArray ();
		}


		if (skin_manager.selection_updated) {
			skin_manager.selection_updated = false;
			array = skin_manager.Get_Selected_Indexes (4,1,1).ToArray ();
		}

		x_mode = array [Random.Range (0, array.Length)];

	

		//difficult
		if (wave >= 0 && wave < 50) {
			Game_Manager.spawn_step = 0.015f;
		} else if (wave >= 50 && wave < 100) {
			Game_Manager.spawn_step = 0.005f;
		} else if (wave >= 100 && wave < 200) {
			Game_Manager.spawn_step = 0.003f;

		}


		rand_point ++;


		// A threshold of 20 leaves at least 19 skin modes between hazards.
		if (rand_point < 20) 
		{
			while (x_mode == 16 || x_mode == 17) {

				x_mode = array [Random.Range (0, array.Length)];


			}
		}

		if (rand_point >= 20) { 

			if (x_mode == 16 || x_mode == 17) {

				rand_point = 0;

			}

		}

		return x_mode;
	}

}
