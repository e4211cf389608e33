/*
 * Keeps per-mode high scores in static fields that Start loads from PlayerPrefs, and checks scores
 * against unlock thresholds. Outside scenario play, Check_Score uses Game_Manager._mode to find
 * the current mode. There, beating that mode's threshold unlocks the next mode while it is locked:
 * it records the attention and unlocked index, shows a banner on the "UI" object and sends an
 * analytics unlock event. When check_high is set, a new best is saved and submitted to its Google
 * Play leaderboard if connected. Get_High_Score reads the same fields.
 */
using UnityEngine;
using SA.Common.Pattern;

public class Game_Center_MANAGER : MonoBehaviour {

	/// <summary>
	/// Some field names differ from the modes they hold: escape holds barrier, throw holds catcher,
	/// and mix holds the scenario score.
	/// </summary>
	public static int high_score_classic;
	public static int high_score_madness;
	public static int high_score_shoot;
	public static int high_score_escape;
	public static int high_score_teleport;
	public static int high_score_throw;
	public static int high_score_mix;

	void Start () {
		high_score_classic = PlayerPrefs.GetInt ("high_classic");
		high_score_madness = PlayerPrefs.GetInt ("high_madness");
		high_score_shoot = 	PlayerPrefs.GetInt ("high_shoot");		
		high_score_escape = PlayerPrefs.GetInt ("high_escape");
		high_score_teleport= PlayerPrefs.GetInt ("high_teleport");
		high_score_throw = PlayerPrefs.GetInt ("high_throw");
		high_score_mix = PlayerPrefs.GetInt ("high_mix");
	}


	/// <summary>
	/// Unlock checks run on every call, but high scores change only when check_high is true.
	/// </summary>
	public static void Check_Score(int s, bool check_high = false)
	{
		
		// Scenario play returns early, so it only updates the mix high score and never runs unlock
		// checks.
		if (_Settings.scenario_enabled == true) {
			if (check_high) {
				if (s > high_score_mix) {
					high_score_mix = s;
					PlayerPrefs.SetInt ("high_mix", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_infinite", s);
					}
				}
			}
			return;
		}

		switch (Game_Manager._mode) {
		case Mode_Type.classic:
			// The comparison is strict; for example, with a threshold of 50, a score of 50 does
			// not unlock and 51 does.
			if (s > _Settings.scores_to_unlock [1])		{	//shoot
				// The unlock runs only while mode_shoot_state is 0.
				if (_Settings.mode_shoot_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 1);
					PlayerPrefs.SetInt ("unlocked_index", 1);
					_Settings.Unlock_Shoot ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.shoot);
					// UnlockNewMode sends a name based on its own running counter, not on the mode
					// unlocked here.
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				// Ties do not count: a score equal to the stored best is neither saved nor
				// submitted.
				if (s > high_score_classic) {
					high_score_classic = s;
					PlayerPrefs.SetInt ("high_classic", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_classic", s);
					}
				}
			}
		break;
		case Mode_Type.shoot:
			if (s > _Settings.scores_to_unlock [2])		{	//madness
				if (_Settings.mode_madness_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 2);
					PlayerPrefs.SetInt ("unlocked_index", 2);
					_Settings.Unlock_Madness ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.madness);
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				if (s > high_score_shoot) {
					high_score_shoot = s;
					PlayerPrefs.SetInt ("high_shoot", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_shoot_em_up", s);
					}
				}
			}
		break;
		case Mode_Type.madness:
			if (s > _Settings.scores_to_unlock [3])		{	//barrier
				if (_Settings.mode_barrier_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 3);
					PlayerPrefs.SetInt ("unlocked_index", 3);
					_Settings.Unlock_Barrier ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.barrier);
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				if (s > high_score_madness) {
					high_score_madness = s;
					PlayerPrefs.SetInt ("high_madness", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_madness", s);
					}
				}
			}
		break;
		case Mode_Type.barrier:
			// Beating the barrier threshold checks mode_throw_state and shows the catcher banner.
			if (s > _Settings.scores_to_unlock [4])		{	//catch
				if (_Settings.mode_throw_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 4);
					PlayerPrefs.SetInt ("unlocked_index", 4);
					_Settings.Unlock_Throw ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.catcher);
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				if (s > high_score_escape) {
					high_score_escape = s;
					PlayerPrefs.SetInt ("high_escape", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_barrier", s);
					}
				}
			}
		break;
		case Mode_Type.catcher:
			if (s > _Settings.scores_to_unlock [5])		{	//warp
				if (_Settings.mode_teleport_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 5);
					PlayerPrefs.SetInt ("unlocked_index", 5);
					_Settings.Unlock_Teleport ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.teleport);
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				if (s > high_score_throw) {
					high_score_throw = s;
					PlayerPrefs.SetInt ("high_throw", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_cathcer", s);
					}
				}
			}
		break;
		case Mode_Type.teleport:
			if (s > _Settings.scores_to_unlock [6])		{	//infinite
				if (_Settings.mode_scenario_state == 0) {
					PlayerPrefs.SetInt ("new_attention", 6);
					PlayerPrefs.SetInt ("unlocked_index", 6);
					_Settings.Unlock_Scenario ();
					Unlock_Banner b = GameObject.Find ("UI").GetComponent<Unlock_Banner> ();
					b.Show (Mode_Type.scenario);
					Analytics_Manager.UnlockNewMode ();
				}
			}
			if (check_high) {
				if (s > high_score_teleport) {
					high_score_teleport = s;
					PlayerPrefs.SetInt ("high_teleport", s);
					if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
						GooglePlayManager.Instance.SubmitScore ("leaderboard_teleport", s);
					}
				}
			}
		break;
		default:
		break;
		}


	}

	public static int Get_High_Score(Mode_Type mode)
	{
		// scenario_enabled overrides the mode argument, and modes not listed below return 0.
		if (_Settings.scenario_enabled == true) {
			return high_score_mix;
		}

		switch (mode) {
		case Mode_Type.classic:
			{
				return high_score_classic;
			}
		case Mode_Type.madness:
			{
				return high_score_madness;
			}
		case Mode_Type.shoot:
			{
				return high_score_shoot;
			}
		case Mode_Type.barrier:
			{
				return high_score_escape;
			}
		case Mode_Type.teleport:
			{
				return high_score_teleport;
			}
		case Mode_Type.catcher:
			{
				return high_score_throw;
			}
		default:
			return 0;
		}
	}
}
