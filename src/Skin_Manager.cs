/*
 * Runs the skin unlock progression and builds the spawn pool from the selected skins. Points
 * passed to Update_Score, or granted by a rewarded video, count down the cost of the current
 * target skin, which is stored in PlayerPrefs. Reaching zero plays the first half of the unlock
 * animation and sets ready_to_unlock. The next Open plays the second half, unlocks the skin and,
 * while locked skins remain, picks a random locked one whose cost comes from the step table. Close
 * resets the visuals and raises selection_updated, which Spawn_Order polls so it can rebuild its
 * pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System.Collections.Generic;

using DG.Tweening;

public class Skin_Manager : MonoBehaviour
{
	[SerializeField, Space(10.0f)] private Skin_Item[] items;

	[Space(5.0f)]

	[SerializeField] private Button close;
	[SerializeField] private Button skins;
	[SerializeField] private Button skins_2;
	[SerializeField] private Button video;
	[SerializeField] private RawImage unlock_fade;
	[SerializeField] private GameObject blockers;
	[SerializeField] private GameObject _3D_parent_1;


	[SerializeField, Space(5.0f)] private GameObject skins_window;
	[SerializeField] private RawImage skins_fade;
	[SerializeField] private GameObject _3D_parent_2;


	[SerializeField, Space(10.0f)] private Text unlock_score_text;
	[SerializeField] private Text unlock_score_text_2;
	[SerializeField] private Text unlock_score_text_3;
	[SerializeField] private Text info_text;
	[SerializeField] private Text info_text_2;

	[SerializeField] private GameObject unlock_3D;
	[SerializeField] private GameObject unlock_3D_2;


	public bool selection_updated;


	private void Start()
	{
		skins.onClick.AddListener (()=>{ 
			Open ();
		}); 
		skins_2.onClick.AddListener (()=>{ 
			Open ();
		}); 
		
		close.onClick.AddListener (()=>{ 
			Close ();
		}); 

		video.onClick.AddListener (()=>{ 
			Show();
		}); 

		Init ();
	}

	private void Close()
	{
		
		skins_fade.enabled = false;
		skins_fade.color = new Color (0, 0, 0, 0);
		skins_window.transform.localScale = Vector3.zero;
		skins_window.SetActive (false);

		// Undoes what Unlock_Start changed: the overlay, the text alpha it faded to zero, and the
		// model it slid to x -28.
		unlock_fade.enabled = false;
		unlock_score_text.color = Color.white;
		info_text.color = Color.white;
		unlock_3D.transform.position = _3d_init_pose;

	
		skins.gameObject.SetActive (Have_Locked());
		skins_2.gameObject.SetActive (!Have_Locked());
		video.gameObject.SetActive (Have_Locked());


		selection_updated = true;

	}

	public void Open()
	{
		skins_window.SetActive (true);
		skins_fade.enabled = true;
		skins_fade.DOFade(0.7f, 0.2f);

		skins_window.transform.DOScale (1.0f, 0.3f);

		unlock_score_text_2.enabled = Have_Locked ();
		info_text_2.enabled = Have_Locked ();
	
		unlock_3D_2.gameObject.SetActive (Have_Locked());
		unlock_3D_2.transform.localScale = Vector3.one * 40.56f;


		// An unlock reached zero earlier. Finish it now, and hide close until Unlock_End shows it
		// again.
		if (ready_to_unlock) {
			StartCoroutine (Unlock_End());
			ready_to_unlock = false;
			close.gameObject.SetActive (false);
		}

	}

	public void Update_Score(int score)
	{
		// -1 is a sentinel. It blocks the panel and the video button without touching the stored
		// score.
		if (score == -1) {
			
			blockers.SetActive (true);
			video.enabled = false;

			return;	
		}

		video.enabled = true;
		blockers.SetActive (false);

		// Example: with 120 left, a score of 50 gives 70; a score of 150 gives -30, which is
		// clamped to 0.
		current_score_left -= score;

		if (current_score_left < 0) {
		
			current_score_left = 0;
		
		}

		PlayerPrefs.SetInt ("current_skin_current_score", current_score_left);

	
		unlock_score_text.text = current_score_left.ToString ();
		unlock_score_text_2.text = current_score_left.ToString ();
	
		if (!Have_Locked ()) {
			return;
		
		}

		// A fresh install reads 0 from PlayerPrefs, so its first reported score other than -1
		// already starts an unlock here.
		if (current_score_left == 0) {

			StartCoroutine (Unlock_Start());
			ready_to_unlock = true;

		}

	}

	/// <summary>
	/// Number of unlock steps taken, stored as __index. It selects both the cost and the video
	/// reward from the two tables.
	/// </summary>
	private int __index;
	private int current_score_left;

	private Skin_Item current_item;

	private Vector3 _3d_init_pose;

	private bool ready_to_unlock;

	private IEnumerator Unlock_Start()
	{
		unlock_fade.enabled = true;
		unlock_fade.color = new Color (0, 0, 0, 0.1f);


		unlock_fade.DOFade (0.9f, 2.0f).SetEase(Ease.OutExpo);
		unlock_score_text.DOFade (0.0f, 1.0f).SetEase(Ease.OutExpo);
		info_text.DOFade (0.0f, 1.0f).SetEase(Ease.OutExpo);

		yield return new WaitForSeconds (0.5f);

		unlock_3D.transform.DOLocalMoveX (-28.0f, 2.0f).SetEase (Ease.OutExpo);

		yield return new WaitForSeconds (1.0f);

	}

	private IEnumerator Unlock_End()
	{

		unlock_score_text_2.enabled = false;
		info_text_2.enabled = false;
		

		yield return new WaitForSeconds (0.5f);

	
		unlock_3D_2.transform.DOScale (0.0f, 0.5f).SetEase (Ease.InBack);

		// The 0.6-second wait covers the 0.5-second shrink, so the skin is unlocked and replaced
		// only after the model has vanished.
		yield return new WaitForSeconds (0.6f);



	

		// Unlocking before calling Have_Locked keeps this skin out of the count. Set_NewElem then
		// raises __index and picks the next target.
		current_item.Unlock ();

		if (Have_Locked()) {
		
			Set_NewElem ();

		}

		yield return new WaitForSeconds (0.8f);


		close.gameObject.SetActive (true);

		close.transform.localScale = Vector3.zero;
		close.transform.DOScale (1.14f, 0.4f).SetEase (Ease.OutBack);
		// for rate - 4 9 13

		if (__index == 4 || __index == 9 || __index == 13) {

			// When a new target was chosen, __index has already been raised, so the popup follows
			// the steps that reach 4, 9 or 13 while show_rate is 1.
			if (PlayerPrefs.GetInt ("show_rate") == 1) {
			
				GameObject.Find ("UI").GetComponent<In_Game_Menu> ().SendMessage ("Show_Rate_Popup",SendMessageOptions.RequireReceiver);
			
			}

		}
	
	}

	private void Init()
	{
		// PlayerPrefs.GetInt returns 0 for missing keys, so a first run starts at step 0,
		// targeting items[0] with 0 points left.
		__index = PlayerPrefs.GetInt ("__index");
		int x_index = PlayerPrefs.GetInt ("current_skin_to_unlock_index");

		// The saved value is a Skin_Item.index that is used here as an array position, so each
		// item's index must match its position in items.
		current_item = items [x_index];

		current_score_left = PlayerPrefs.GetInt ("current_skin_current_score");

		_3d_init_pose = unlock_3D.transform.position;

		skins.gameObject.SetActive (Have_Locked());
		skins_2.gameObject.SetActive (!Have_Locked());
		video.gameObject.SetActive (Have_Locked());


		for (int i = 0; i < items.Length; i++) {
		
			items [i].Init ();
		
		}	

		Init_ElemToUnlock (current_item, current_score_left);
	
	}

	private void Init_ElemToUnlock(Skin_Item skin, int score)
	{
		// Shows only the child at position skin.index, in both parents, and hides the rest.
		// _3D_parent_1 needs at least as many children as _3D_parent_2.
		for (int i = 0; i < _3D_parent_2.transform.childCount; i++) {
			if (i == skin.index) {
				_3D_parent_2.transform.GetChild (i).gameObject.SetActive (true);
				_3D_parent_1.transform.GetChild (i).gameObject.SetActive (true);
			} else {
				_3D_parent_2.transform.GetChild (i).gameObject.SetActive (false);
				_3D_parent_1.transform.GetChild (i).gameObject.SetActive (false);
			}
		}

		unlock_score_text.text = score.ToString ();
		unlock_score_text_2.text = score.ToString ();

		// Shows what one rewarded video subtracts at this step; for example, step 3 gives -100 and
		// step 0 gives -0.
		unlock_score_text_3.text = "-" + Get_Reward_Score_by_Index (__index).ToString ();

	}

	private void Set_NewElem() 
	{
	
		__index++;

		current_item = Request_Random_Item ();

		// Example: step 5 needs 800 points. Steps past 14 get 0, so the next reported score
		// unlocks at once.
		current_score_left = Get_Score_by_Index (__index);

		PlayerPrefs.SetInt ("current_skin_current_score", current_score_left);
		PlayerPrefs.SetInt ("current_skin_to_unlock_index", current_item.index);
		PlayerPrefs.SetInt ("__index", __index);

		Init_ElemToUnlock (current_item, current_score_left);

	}

	private Skin_Item Request_Random_Item()
	{
	
		List<Skin_Item> locked = new List<Skin_Item> ();

		for (int i = 0; i < items.Length; i++) {
		
			if (items [i].is_locked)
				locked.Add (items [i]);
		
		}

		if (locked.Count == 0)
			return null;

		return locked [Random.Range(0, locked.Count)];
	
	}

	private bool Have_Locked()
	{

		bool x_result = false;

		int x_count = 0;

		for (int i = 0; i < items.Length; i++) {
		
			if (items [i].Is_Locked ()) {
			
				x_count++;
			
			}
		
		}

		if (x_count > 0)
			x_result = true;
		
		return x_result;
	
	}


	public List<int> Get_Selected_Indexes(int weight_count, int enemy_weight_count, int bomb_weight_count)
	{
		List<int> result = new List<int> ();

		List<int> _s_indexes = new List<int>();

		for (int i = 0; i < items.Length; i++) {
		
			if (items [i].is_selected)
				_s_indexes.Add (i);
		
		}

		// Integer division keeps the skin share near items.Length × weight_count. For example, 12
		// items with 3 selected gives 4, so weight 3 adds each skin 12 times. With none selected
		// this throws DivideByZeroException.
		int weight_count_cube = items.Length / _s_indexes.Count;

		for (int i = 0; i < _s_indexes.Count; i++) {
			for (int x = 0; x < weight_count * weight_count_cube; x++) {
				
				// Entries are the Skin_Item index plus one, the mode numbers Spawn_Order returns;
				// 16 and 17 are added below.
				result.Add (items [_s_indexes [i]].index + 1);

			}
		}

		if (enemy_weight_count > 0) {
			for (int x = 0; x < enemy_weight_count; x++) {
			
				result.Add (16);

			}
		}

		if (bomb_weight_count > 0) {
			for (int x = 0; x < bomb_weight_count; x++) {

				result.Add (17);

			}
		}
			
		return result;
	
	}

	public void Show()
	{

		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = result => {

					switch (result)
					{
					case ShowResult.Finished:

						// A reward of 0, for steps outside 1 to 14, passes the -1 check and leaves
						// the score unchanged.
						Update_Score(Get_Reward_Score_by_Index(__index));

						break;

					case ShowResult.Skipped:
						break;

					case ShowResult.Failed:
						break;

					}
				}
			};

			Advertisement.Show("rewardedVideo", options);

		}


	}

	private int Get_Reward_Score_by_Index(int x_index)
	{
	
		// Unmatched indexes, including 0 and anything above 14, fall through to 0, as in
		// Get_Score_by_Index.
		int result = 0;

		switch (x_index) {
		case 1:
			result = 30;
			break;
		case 2:
			result = 60;
			break;
		case 3:
			result = 100;
			break;
		case 4:
			result = 200;
			break;
		case 5:
			result = 300;
			break;
		case 6:
			result = 400;
			break;
		case 7:
			result = 500;
			break;
		case 8:
			result = 600;
			break;
		case 9:
			result = 800;
			break;
		case 10:
			result = 900;
			break;
		case 11:
			result = 1000;
			break;
		case 12:
			result = 1100;
			break;
		case 13:
			result = 1200;
			break;
		case 14:
			result = 1300;
			break;

		}

		return result;
	
	}

	private int Get_Score_by_Index(int x_index)
	{

		int result = 0;

		switch (x_index) {
		case 1:
			result = 50;
			break;
		case 2:
			result = 100;
			break;
		case 3:
			result = 300;
			break;
		case 4:
			result = 500;
			break;
		case 5:
			result = 800;
			break;
		case 6:
			result = 1000;
			break;
		case 7:
			result = 1300;
			break;
		case 8:
			result = 1500;
			break;
		case 9:
			result = 1700;
			break;
		case 10:
			result = 1800;
			break;
		case 11:
			result = 1900;
			break;
		case 12:
			result = 2500;
			break;
		case 13:
			result = 2800;
			break;
		case 14:
			result = 3500;
			break;

		}

		return result;

	}

}
