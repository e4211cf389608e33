/*
 * Sends gameplay metrics to GameAnalytics as design events named like "modes:<mode>:time". Game
 * code calls the static event methods at run start, game over, continue, restart and return to
 * menu. Those methods keep a timer, a continue count and a score in static fields and mirror them
 * in PlayerPrefs. On the next launch, Start sends any value still left in PlayerPrefs and then
 * clears it. A continue count or music counter of -1 means nothing is pending, and a time or score
 * of 0 means the same.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

public class Analytics_Manager : MonoBehaviour {

	public const string design_1_string = "modes:";		//end game. time
	public const string design_2_string = "modes:";		//end and restart game. continue count
	public const string design_4_string = "modes:";		//restart game. score
	public const string design_5_string = "char_unlock:";	//unlock new character
	public const string design_6_string = "mode_unlock:";	//unlock new mode
	/// <summary>
	/// Serves both as the PlayerPrefs key of the music counter and as the event name it is sent
	/// under.
	/// </summary>
	public const string design_7_string = "music_choose";	//choose music
	public const string design_8_string = "modes:";	//score oer continue type

	/// <summary>
	/// Grows only through Count_Timer while is_timing is true; Pause_Timer copies it to PlayerPrefs
	/// so Start can send it if Stop_Timer never ran.
	/// </summary>
	public static float timer;
	public static bool is_timing;
	/// <summary>
	/// -1 until the first game over of a run; Continue_Save raises it to 0 and each continue adds
	/// 1.
	/// </summary>
	public static int continue_count;
	public static int score;
	/// <summary>
	/// Reset to -1 so the first Score_By_Continue_Send after a reset numbers its event 0.
	/// </summary>
	public static int cont_score_index;

	void Start () {
		Mode_Type mod = (Mode_Type)PlayerPrefs.GetInt ("selected_mode");

		float time = PlayerPrefs.GetFloat ("modes_mode_time");
		// Stop_Timer writes 0 after sending, so a nonzero time is one left by a run that never
		// reached Stop_Timer.
		if (time != 0) {
			GameAnalytics.NewDesignEvent ("modes:" + mod.ToString() + ":time", time);
			PlayerPrefs.SetFloat ("modes_mode_time", 0);
		}

		int count = PlayerPrefs.GetInt ("modes_mode_continue");
		// PlayerPrefs returns 0 for a missing key, so a key never set still sends 0 continues;
		// only an explicit -1 skips it. A sent count is marked -1.
		if (count != -1) {
			GameAnalytics.NewDesignEvent ("modes:" + mod.ToString() + ":continue", count);
			PlayerPrefs.SetInt ("modes_mode_continue", -1);
		}
		int score = PlayerPrefs.GetInt ("modes_mode_score");
		if (score != 0) {
			GameAnalytics.NewDesignEvent ("modes:" + mod.ToString() + ":score", score);
			PlayerPrefs.SetInt ("modes_mode_score", 0);
		}
		int music = PlayerPrefs.GetInt (design_7_string);
		if (music != -1) {
			GameAnalytics.NewDesignEvent (design_7_string, music);
			PlayerPrefs.SetInt (design_7_string, -1);
		}

		// Restarts the music counter at 0 for this session, after the previous session's count has
		// been sent.
		MusicStartCount ();

		// Reads the same key again; a count sent above is already marked -1, so it is not sent twice.
		count = PlayerPrefs.GetInt ("modes_mode_continue");
		if (count != -1) {
			GameAnalytics.NewDesignEvent ("modes:" + mod.ToString() + ":continue", count);
		}

		// A counter of 0 means no unlock was ever recorded, so the first launch raises it to 1 and
		// sends the first unlock event.
		if (PlayerPrefs.GetInt ("char_unlocked") == 0) {
			UnlockNewChar ();
		}
		if (PlayerPrefs.GetInt ("mode_unlocked") == 0) {
			UnlockNewMode ();
		}

	}


	/// <summary>
	/// Ends a run on return to the menu: sends continues, time and score, then clears each in
	/// memory and PlayerPrefs so Start does not resend them.
	/// </summary>
	public static void MenuEvents(Mode_Type mode)
	{
		Continue_Send_and_Reset (mode);
		Stop_Timer (mode);
		Score_Send (mode);
		Score_By_Continue_Reset ();
	}
	/// <summary>
	/// Resets the counters in memory only; PlayerPrefs keep their values until the next game over
	/// writes over them.
	/// </summary>
	public static void StartGameEvents(Mode_Type mode)
	{
		Start_Conntinue ();
		Start_Timer ();
		Start_Score ();
		Score_By_Continue_Reset ();
	}
	/// <summary>
	/// Saves time, continues and score to PlayerPrefs at game over, so they survive if the app
	/// closes here; the score-per-continue event is sent at once.
	/// </summary>
	public static void GameOverEvents(Mode_Type mode, int __score)
	{
		Pause_Timer ();
		Continue_Save ();
		Score_Save (__score);
		Score_By_Continue_Send (mode, __score);
	}
	/// <summary>
	/// Example: the first game over sets continue_count to 0, and a continue then makes it 1 and
	/// stores 1.
	/// </summary>
	public static void ContGameEvents(Mode_Type mode)
	{
		Continue_Increment ();
		Resume_Timer ();
	}
	public static void RestartGameEvents(Mode_Type mode)
	{
		// Stopping before starting sends the finished run's time, and the new run then times from
		// 0.
		Stop_Timer (mode);
		Start_Timer ();

		Continue_Send_and_Reset (mode);
		Score_Send (mode);
		Score_By_Continue_Reset ();
	}


	public static void Score_By_Continue_Send(Mode_Type mode, int score)
	{
		cont_score_index++;
		// Example: after a reset, the first game over sends ":score_by_cont:0", and after one
		// continue the next game over sends ":score_by_cont:1".
		GameAnalytics.NewDesignEvent ("modes:" + mode.ToString() + ":score_by_cont:" + cont_score_index.ToString(), score);
	}
	public static void Score_By_Continue_Reset()
	{
		cont_score_index = -1;
	}
	public static void Continue_Send_and_Reset(Mode_Type mode)
	{
		// Sends the count as it stands, which is -1 if no game over happened since
		// Start_Conntinue.
		GameAnalytics.NewDesignEvent ("modes:" + mode.ToString() + ":continue", continue_count);
		PlayerPrefs.SetInt ("modes_mode_continue", -1);
		continue_count = -1;
	}
	public static void Continue_Increment()
	{
		continue_count ++;
		PlayerPrefs.SetInt ("modes_mode_continue", continue_count);

	}
	public static void Start_Conntinue()
	{
		continue_count = -1;
	}
	public static void Continue_Save()
	{
		// Only the first game over of a run moves -1 to 0; later game overs keep the value that
		// Continue_Increment stored.
		if (continue_count == -1) {
			continue_count = 0;
			PlayerPrefs.SetInt ("modes_mode_continue", 0);
		}
	}


	public static void Score_Send(Mode_Type mode)
	{
		GameAnalytics.NewDesignEvent ("modes:" + mode.ToString() + ":score", score);
		score = 0;
		PlayerPrefs.SetInt ("modes_mode_score", 0);
	}
	public static void Start_Score()
	{
		score = 0;
	}
	public static void Score_Save(int _score)
	{
		score = _score;
		PlayerPrefs.SetInt ("modes_mode_score", score);
	}



	public static void Start_Timer()
	{
		is_timing = true;
		timer = 0;
	}
	public static bool is_Timing()
	{
		return is_timing;
	}
	/// <summary>
	/// The caller supplies the step each tick; steps passed while paused are dropped.
	/// </summary>
	public static void Count_Timer(float step)
	{
		if (is_timing == false) return;
		timer += step;
	}
	public static void Pause_Timer()
	{
		is_timing = false;
		PlayerPrefs.SetFloat ("modes_mode_time", timer);
	}
	public static void Resume_Timer()
	{
		is_timing = true;
	}
	public static void Stop_Timer(Mode_Type mode)
	{
		GameAnalytics.NewDesignEvent ("modes:" + mode.ToString() + ":time", timer);
		is_timing = false;
		timer = 0;
		PlayerPrefs.SetFloat ("modes_mode_time", 0);
	}



	public static void MusicStartCount()
	{
		PlayerPrefs.SetInt (design_7_string, 0);
	}
	public static void CountMusic()
	{
		int m = PlayerPrefs.GetInt (design_7_string);
		m++;
		PlayerPrefs.SetInt (design_7_string, m);
	}


	/// <summary>
	/// The event name ends with the new count; for example, the third unlock sends "char_unlock:3".
	/// </summary>
	public static void UnlockNewChar()
	{
		int r = PlayerPrefs.GetInt ("char_unlocked");
		r++;
		PlayerPrefs.SetInt ("char_unlocked", r);
		GameAnalytics.NewDesignEvent (design_5_string + r.ToString());

	}
	public static void UnlockNewMode()
	{
		int r = PlayerPrefs.GetInt ("mode_unlocked");
		r++;
		PlayerPrefs.SetInt ("mode_unlocked", r);
		string mo = "none";
		// Maps the running unlock count, not a specific mode, to a name; counts above 6 send
		// "mode_unlock:none".
		switch (r) {
		case 1:
			mo = "classic";
			break;
		case 2:
			mo = "shoot";
			break;
		case 3:
			mo = "madness";
			break;
		case 4:
			mo = "barrier";
			break;
		case 5:
			mo = "catcher";
			break;
		case 6:
			mo = "teleport";
			break;
		default:
			break;
		}
		GameAnalytics.NewDesignEvent (design_6_string + mo);

	}

}
