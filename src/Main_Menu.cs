/*
 * Runs the main menu scene's UI. Start wires every button to a single string-keyed dispatcher,
 * ButtonClick, and then chooses the opening screen: the language picker on first launch, a splash
 * sequence on later launches, or the menu directly when the scene is re-entered. The panel methods
 * (To_Menu, To_Play, To_Options, To_Music) record which panel is showing in last_menu_index, and
 * the ads screen uses that value to return to the same panel. A full-screen fade image hides the
 * panel swaps, and Load_Settings applies the saved sound, music, mode, score and language state
 * one second after start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;
using SA.Common.Pattern;
using UnityEngine.Advertisements;
public class Main_Menu: MonoBehaviour {

	[Space(25)]
	[SerializeField]
	private Button clear_data;


	[Space(25)]
	[SerializeField]
	private Intro_Tutor intro_tutor;

	[Space(25)]
	[SerializeField]
	private Media_Android media_android;

	[SerializeField]
	[Space(25)]
	private In_App inapp;
	[Space(25)]
	[SerializeField]
	private Promo promo;
	[Space(25)]
	[SerializeField]
	private Button[] lang_btns;

	[SerializeField]
	[Space(25)]
	private Splash_Screen splash;
	[Space(25)]
	[SerializeField]
	private Button play;
	[SerializeField]
	private Button options;
	[SerializeField]
	private Button no_ads;
	[SerializeField]
	private Button rate;
	[SerializeField]
	private Button our_games;

	[Space(25)]
	[SerializeField]
	private Button music;
	[SerializeField]
	private Button go;
	[SerializeField]
	private Button close_play;
	[SerializeField]
	private Text best_info;
	[SerializeField]
	private Text best_score;
	[SerializeField]
	private Text music_count;
	[SerializeField]
	private Text music_name;
	[SerializeField]
	private Button Unlimited;
	[SerializeField]
	private Button media_close;

	[Space(25)]
	[SerializeField]
	private Mode_State_Manager mode_state_manager;
	[Space(25)]
	[SerializeField]
	private Button ok;
	[SerializeField]
	private Button restore;
	[SerializeField]
	private Toggle sound_toggle;
	[SerializeField]
	private Toggle music_toggle;
	[SerializeField]
	private Dropdown languages;
	[SerializeField]
	private RectTransform language_rect;

	[SerializeField]
	[Space(25)]
	private Button close_music;
	[SerializeField]
	private Button ok_music;
	[SerializeField]
	private Text music_slots;
	[SerializeField]
	private Button Unlimited_2;
	[SerializeField]
	private Button Unlimited_3;
	[SerializeField]
	private Button video;

	[Space(25)]
	[SerializeField]
	private Button purchase;
	[SerializeField]
	private Button close_ads;

	[SerializeField]
	[Space(25)]
	private Button go_inapp;
	[SerializeField]
	private Button close_unlock;

	[SerializeField]
	[Space(25)]
	private RectTransform media_rect;
	[SerializeField]
	private RectTransform video_rect;
	[SerializeField]
	private RectTransform counter_rect;
	[SerializeField]
	private RectTransform lang_rect;
	[SerializeField]
	private RectTransform main_menu_rect;
	[SerializeField]
	private RectTransform play_rect;
	[SerializeField]
	private RectTransform options_rect;
	[SerializeField]
	private RectTransform music_rect;
	[SerializeField]
	private RectTransform ads_rect;
	[SerializeField]
	private RectTransform restore_rect;
	[SerializeField]
	private RectTransform mode_info_rect;

	[Space(15)]
	[SerializeField]
	private Music_Controller music_control;
	[SerializeField]
	private Language_assistance current_music_assist;
	[Space(15)]
	[SerializeField]
	private RawImage fade;

	/// <summary>
	/// Which panel is current: 1 main menu, 2 modes, 3 options, 4 music. Open_Ads reads it but
	/// leaves it unchanged, so Close_Ads can reopen the panel that was showing before the ads
	/// screen.
	/// </summary>
	private int last_menu_index;
	/// <summary>
	/// Cleared while the 0.2 s language open or close animation runs, so a second tap cannot start
	/// an overlapping coroutine.
	/// </summary>
	private bool lang_is_ready = true;
	private bool mode_is_ready = true;

	private AdMOB _admob;

	void OnEnable(){
		// Subscribing here and unsubscribing in OnDisable keeps a single handler attached across
		// enable cycles. The handler receives the chosen track name.
		media_android.OnComplete += Update_Music_Count;
	}

	void OnDisable(){
		media_android.OnComplete -= Update_Music_Count;
	}

	void Start () {
		clear_data.onClick.AddListener (()=>{
			PlayerPrefs.DeleteAll();
		});

		_admob = GameObject.Find ("__Settings__").GetComponent<AdMOB> ();
		music_control = GameObject.Find ("_Music_Controller_").GetComponent <Music_Controller>();

		/// LANGUAGE ///

		lang_btns [0].onClick.AddListener (() => {
			Language_Buttons (0);
		});
		lang_btns [1].onClick.AddListener (() => {
			Language_Buttons (1);
		});
		lang_btns [2].onClick.AddListener (() => {
			Language_Buttons (2);
		});
		lang_btns [3].onClick.AddListener (() => {
			Language_Buttons (3);
		});
		lang_btns [4].onClick.AddListener (() => {
			Language_Buttons (4);
		});
		lang_btns [5].onClick.AddListener (() => {
			Language_Buttons (5);
		});
		lang_btns [6].onClick.AddListener (() => {
			Language_Buttons (6);
		});
		lang_btns [7].onClick.AddListener (() => {
			Language_Buttons (7);
		});
		lang_btns [8].onClick.AddListener (() => {
			Language_Buttons (8);
		});

		/// MENU ///
		media_close.onClick.AddListener (() => {
			ButtonClick("close_media");
		});
		play.onClick.AddListener (() => {
			ButtonClick("play");
		});
		options.onClick.AddListener(()=>{
			ButtonClick("options");
		});
		no_ads.onClick.AddListener(()=>{
			ButtonClick("open_ads");
		});
		rate.onClick.AddListener(()=>{
			ButtonClick("rate");
		});
		our_games.onClick.AddListener(()=>{
			ButtonClick("our_games");
		});

		/// PLAY ///
		go.onClick.AddListener(()=>{
			ButtonClick("GO");
		});
		close_play.onClick.AddListener(()=>{
			ButtonClick("close_play");
		});

		music.onClick.AddListener(()=>{
			ButtonClick("Music");
		});

		Unlimited.onClick.AddListener(()=>{
			ButtonClick("open_ads");
		});

		/// OPTIONS ///

		sound_toggle.onValueChanged.AddListener (Sound_Toggle);
		music_toggle.onValueChanged.AddListener (Music_Toggle);

		ok.onClick.AddListener(()=>{
			ButtonClick("ok");
		});

		// The dropdown index is cast straight to Lang_Type, so the option order must match the
		// enum.
		languages.onValueChanged.AddListener (Language_DropDown);

		restore.onClick.AddListener(()=>{
			ButtonClick("restore");
		});

		/// MUSIC ///


		ok_music.onClick.AddListener(()=>{
			ButtonClick("ok_music");
		});

		Unlimited_2.onClick.AddListener(()=>{
			ButtonClick("open_ads");
		});

		Unlimited_3.onClick.AddListener(()=>{
			ButtonClick("open_ads");
		});

		close_music.onClick.AddListener(()=>{
			ButtonClick("close_music");
		});

		video.onClick.AddListener(()=>{
			ButtonClick("video_gift");
		});

		/// ADS ///

		purchase.onClick.AddListener(()=>{
			ButtonClick("purchase");
		});

		close_ads.onClick.AddListener(()=>{
			ButtonClick("close_ads");
		});
			
		/// MODE STATE ///

		mode_state_manager.Init ();
		mode_state_manager.OnModeOpened += Mode_Opened;
		mode_state_manager.OnModeClosed += Mode_Closed;

		go_inapp.onClick.AddListener(()=>{
			ButtonClick("open_ads");
		});

		close_unlock.onClick.AddListener(()=>{
			ButtonClick("close_mode_info");
		});

		// Fades the overlay from its starting colour to transparent white over 1 s, revealing the
		// scene.
		Fade (new Color (1, 1, 1, 0), 1);

		StartCoroutine (Load_Settings ());

		last_menu_index = 1;	// MAIN MENU //
		promo.Hide_Promo();
		// game_started is set to true at the end of Start. It is already true when this scene
		// loads again in the same run, and the splash and language steps are then skipped.
		if(_Settings.game_started){
			lang_rect.gameObject.SetActive (false);
			splash.gameObject.SetActive (false);
			main_menu_rect.gameObject.SetActive (true);
			promo.Show_Promo ();
		}else{
			// On a first launch, the language buttons start To_Menu_from_first themselves.
			// Otherwise the splash starts after 1.2 s.
			if(_Settings.first_time){
				lang_rect.gameObject.SetActive (true);
				splash.gameObject.SetActive (false);
			}else{
				lang_rect.gameObject.SetActive (false);
				splash.gameObject.SetActive (true);
				StartCoroutine (To_Menu_from_first (1.2f));
			}
			main_menu_rect.gameObject.SetActive (false);
		}
		_Settings.game_started = true;
		StartCoroutine (LateStart ());
	}

	IEnumerator LateStart(){
		yield return new WaitForSeconds (.2f);
		// Rebuilds canvas layouts 0.2 s after start, once the panels activated above have settled.
		Canvas.ForceUpdateCanvases ();
	}

	private void ButtonClick(string name){
		// Every case, including unknown names and the empty ones, falls through to the click sound
		// at the end.
		switch (name) {
		case "play":
			To_Play ();	// TO PLAY //
			intro_tutor.Step_1 ();
			break;
		case "options":
			To_Options ();
			break;
		case "GO":
			SceneManager.LoadScene (1);
			break;
		case "close_play":
			// A first tap closes the mode dropdown if it is open. Only a second tap returns to the
			// main menu.
			if(mode_state_manager.dropdown_is_open){
				mode_state_manager.Hide_DropDown ();
				mode_state_manager.dropdown_is_open = false;
			}else{
				To_Menu();
			}
			break;
		case "ok":
			_Settings.Save_Settings ();
			To_Menu ();	// TO MENU //
			break;
		case "Music":
			// The music panel opens only while music is still locked. Otherwise only the click
			// sound plays.
			if (!_Settings.Is_Music_Unlocked ()) {
				To_Music ();
			}
			break;
		case "ok_music":
			// If the permission check fails, the music panel stays open and nothing else happens.
			if (media_android.Check_Permision ()) {
				media_android.Open ();
				music_rect.GetComponent<UI_elem_tween> ().Hide ();
			}
			break;
		case "close_media":
			To_Play ();
			media_android.Hide ();
			intro_tutor.Step_4 ();
			break;
		case "video_gift":
			Video_Ads v_ads = GameObject.Find("__Settings__").GetComponent<Video_Ads>();
			v_ads.Show();
			music_rect.GetComponent<UI_elem_tween> ().Hide ();
			break;
		case "close_music":
			To_Play ();	// TO MODE //
			intro_tutor.Step_4 ();
			break;
		case "close_ads":
			Close_Ads ();
			break;
		case "open_ads":
			Open_Ads ();
			break;
		case "close_mode_info":
			Close_Mode_Info_Banner ();
			break;
		case "purchase":
			break;
		case "restore":
			break;
		case "rate":
			Application.OpenURL("market://details?id=com.jalrotra.Neogen");
			break;
		case "our_games":
			Application.OpenURL("https://play.google.com/store/apps/developer?id=JalroTra+LLC");
			break;
		}
		Audio_Manager._Play (Audio_types.click);
	}
		
	/// <summary>
	/// Saves the flag, then mutes sound effects when b is false. The click plays afterwards, so it
	/// is silent when sound was just turned off.
	/// </summary>
	private void Sound_Toggle(bool b){
		_Settings.sound = b;
		Audio_Manager.Mute_Audio (!b);

		Audio_Manager._Play (Audio_types.click);
	}

	private void Music_Toggle(bool b){
		_Settings.music = b;
		music_control.Mute (!b);

		Audio_Manager._Play (Audio_types.click);
	}

	private void Language_Buttons(int index){
		_Settings.Set_Selected_Lang ((Lang_Type)index);
		Update_Lang ();
		// The fade reaches white at 1.0 s, and To_Menu_from_first hides the language panel at 1.2
		// s, so the swap happens behind a white screen.
		StartCoroutine (Double_Fade_Delay(.5f, .5f, Color.white, .5f, new Color(1, 1, 1, 0), .4f));
		StartCoroutine (To_Menu_from_first (1.2f));
		Audio_Manager._Play (Audio_types.click);
	}

	private void Language_DropDown(int index){
		_Settings.Set_Selected_Lang ((Lang_Type)index);
		Update_Lang ();
		Audio_Manager._Play (Audio_types.click);
	}

	public void Open_Language(BaseEventData eventData){
		// The OK button's active state acts as the open/closed flag: Open_Lang hides it and
		// Close_Lang restores it. An open request therefore works only while the list is closed,
		// and a close request only while it is open.
		if (lang_is_ready && ok.gameObject.activeSelf) {
			StartCoroutine (Open_Lang ());
		}
	}
	public void Close_Language(BaseEventData eventData){
		if (lang_is_ready && !ok.gameObject.activeSelf) {
			StartCoroutine (Close_Lang ());
		}
	}

	private IEnumerator Open_Lang(){
		Audio_Manager._Play (Audio_types.click);
		lang_is_ready = false;
		languages.Hide ();
		languages.enabled = false;
		ok.gameObject.SetActive (false);
		sound_toggle.gameObject.SetActive (false);
		music_toggle.gameObject.SetActive (false);
		restore.gameObject.SetActive (false);
		// Slides the language row up to y = 150 and shrinks it to 0.9 while the other option
		// controls are hidden. The list opens only after the 0.2 s move, and the tween is killed
		// first.
		language_rect.DOLocalMoveY (150, .2f);
		language_rect.localScale = Vector3.one * .9f;
		yield return new WaitForSeconds (.2f);
		language_rect.DOKill ();
		languages.enabled = true;
		languages.Show ();
		lang_is_ready = true;
	}

	private IEnumerator Close_Lang(){
		Audio_Manager._Play (Audio_types.click);
		lang_is_ready = false;
		languages.Hide ();
		languages.enabled = false;
		language_rect.DOLocalMoveY (4, .2f);
		language_rect.localScale = Vector3.one;
		yield return new WaitForSeconds (.2f);
		language_rect.DOKill ();
		restore.gameObject.SetActive (true);
		sound_toggle.gameObject.SetActive (true);
		music_toggle.gameObject.SetActive (true);
		ok.gameObject.SetActive (true);
		languages.enabled = true;
		lang_is_ready = true;
	}

	private void Mode_Opened (){
		// While a mode selection is open, the start, music, best-score and unlimited controls are
		// hidden. Mode_Closed restores them and shows the best score for the mode now selected.
		go.gameObject.SetActive (false);
		music.transform.parent.gameObject.SetActive (false);
		best_info.gameObject.SetActive (false);
		Unlimited.gameObject.SetActive (false);
		intro_tutor.Step_2 ();
	}
	private void Mode_Closed (){
		go.gameObject.SetActive (true);
		music.transform.parent.gameObject.SetActive (true);
		best_info.gameObject.SetActive (true);
		Unlimited.gameObject.SetActive (true);
		Update_Best ((Mode_Type)mode_state_manager.Get_Current ());
		intro_tutor.Step_3 ();
	}

	private void Fade(Color c, float t){
		fade.enabled = true;
		// The overlay is disabled once the tween ends, so it stops drawing over the menu.
		fade.DOColor (c, t).SetEase (Ease.OutExpo).OnComplete (() => {
			fade.enabled = false; 
		});
	}

	private void Double_Fade(Color c1, float t1, Color c2, float t2){
		fade.enabled = true;
		fade.DOColor (c1, t1).SetEase (Ease.OutExpo).OnComplete (() => {
			fade.DOColor (c2, t2).SetEase (Ease.OutExpo).OnComplete (() => {
				fade.enabled = false; 
			});
		});
	}

	/// <summary>
	/// Trace for (.5, .5, white, .5, clear, .4): wait 0.5 s, fade to white from 0.5 to 1.0 s, wait
	/// until 1.5 s, fade out from 1.5 to 1.9 s, disable at 1.9 s. The middle wait adds t1 so that
	/// the hold starts after the first tween ends.
	/// </summary>
	private IEnumerator Double_Fade_Delay(float first_delay, float mid_delay, Color c1, float t1, Color c2, float t2){
		fade.enabled = true;
		yield return new WaitForSeconds (first_delay);
		fade.DOColor (c1, t1).SetEase (Ease.OutExpo);
		yield return new WaitForSeconds (mid_delay + t1);
		fade.DOColor (c2, t2).SetEase (Ease.OutExpo);
		yield return new WaitForSeconds (t2);
		fade.enabled = false; 
	}

	private IEnumerator To_Menu_from_first(float t){
		yield return new WaitForSeconds (t);
		lang_rect.gameObject.SetActive (false);
		StartCoroutine(splash.Do ());
		// The splash gets 6 s. The fade then reaches white 1.0 s after it starts, and the 1 s wait
		// makes the menu appear under the white screen.
		yield return new WaitForSeconds (6);
		StartCoroutine (Double_Fade_Delay(.5f, .5f, Color.white, .5f, new Color(1, 1, 1, 0), .4f));
		yield return new WaitForSeconds (1);
		// Random Sort //
		AudioClip[] rand_clips = music_control.clips;
		// In-place shuffle: for each i, r is drawn from 0 to i, because Random.Range with ints
		// excludes its upper bound, and slots i and r are swapped. For i = 0, r is always 0. For i
		// = 2, r is 0, 1 or 2. The array is the one read from music_control.clips.
		for(int i = 0; i<rand_clips.Length; i++){
			int r = Random.Range(0, i+1);
			AudioClip tmp = rand_clips[i];
			rand_clips[i] = rand_clips[r];
			rand_clips[r] = tmp;
		}
		// The shuffled list starts playing before the menu is shown and Google Play sign-in
		// begins.
		music_control.Play_Music (rand_clips, 7, true);
		To_Menu ();
		Singleton<GooglePlayConnection>.Instance.Connect();
	}

	private void To_Menu(){
		main_menu_rect.gameObject.SetActive (true);
		// Hiding both other panels makes this method usable from options, modes or the ads screen.
		options_rect.GetComponent<UI_elem_tween> ().Hide ();
		play_rect.GetComponent<UI_elem_tween> ().Hide ();
		promo.Show_Promo ();
		last_menu_index = 1;	// MAIN MENU //
	}

	private void To_Play(){
		play_rect.gameObject.SetActive (true);
		// The mode manager is refreshed each time the modes panel opens.
		mode_state_manager.Check_Attention();
		options_rect.GetComponent<UI_elem_tween> ().Hide ();
		main_menu_rect.GetComponent<UI_elem_tween> ().Hide ();
		music_rect.GetComponent<UI_elem_tween> ().Hide ();
		promo.Hide_Promo ();
		last_menu_index = 2;	// MODES //
	}

	private void To_Options(){
		options_rect.gameObject.SetActive (true);
		play_rect.GetComponent<UI_elem_tween> ().Hide ();
		main_menu_rect.GetComponent<UI_elem_tween> ().Hide ();
		promo.Hide_Promo ();
		last_menu_index = 3;	// OPTIONS //
	}

	/// <summary>
	/// The modes panel stays active while it hides, and the music panel opens over it. Closing
	/// music calls To_Play, which hides this panel again.
	/// </summary>
	private void To_Music(){
		music_rect.gameObject.SetActive (true);
		play_rect.GetComponent<UI_elem_tween> ().Hide ();
		last_menu_index = 4;	// MUSIC //
	}
		
	private void Close_Ads(){
		// Any index other than 1 to 4 restores no panel, and only the ads screen is hidden.
		switch (last_menu_index) {
		case 1:
			To_Menu ();
			break;
		case 2:
			To_Play ();
			break;
		case 3:
			To_Options ();
			break;
		case 4:
			To_Music ();
			break;
		}
		ads_rect.GetComponent<UI_elem_tween> ().Hide ();
	}

	private void Open_Ads(){
		switch (last_menu_index) {
		case 1:
			// The main menu is deactivated outright, while the other panels use their hide tween.
			// To_Menu reactivates it.
			main_menu_rect.gameObject.SetActive (false);
			break;
		case 2:
			play_rect.GetComponent<UI_elem_tween> ().Hide ();
			break;
		case 3:
			options_rect.GetComponent<UI_elem_tween> ().Hide ();
			break;
		case 4:
			music_rect.GetComponent<UI_elem_tween> ().Hide ();
			break;
		}

		promo.Hide_Promo ();
		// The mode info banner is also hidden, because its go_inapp button opens this screen.
		mode_info_rect.GetComponent<UI_elem_tween> ().Hide ();
		ads_rect.gameObject.SetActive (true);
	}

	public void Open_Mode_Info_Banner(){
		play_rect.GetComponent<UI_elem_tween> ().Hide ();
		mode_info_rect.gameObject.SetActive (true);
	}

	private void Close_Mode_Info_Banner(){
		play_rect.gameObject.SetActive (true);
		mode_info_rect.GetComponent<UI_elem_tween> ().Hide ();
	}

	private IEnumerator Load_Settings(){
		// The saved state is applied one second after the scene starts.
		yield return new  WaitForSeconds (1);
		// Setting isOn fires the toggle listeners, which each play a click. The global volume
		// stays at zero until those settings are applied, then returns to 1 after a further 0.1 s.
		AudioListener.volume = 0;
		sound_toggle.isOn = _Settings.sound;
		Audio_Manager.Mute_Audio (!_Settings.sound);
		music_toggle.isOn = _Settings.music;
		music_control.Mute (!_Settings.music);
		mode_state_manager.Load ();
		// HIGH SCORE //
		Update_Best (_Settings.selected_mode);
		// MEDIA ANDROID//
		Update_Music_Count (media_android.track_name);
		if(!_Settings.Have_Music_Count()){
			Chnage_To_Video_UI();
		}
		// LANG //
		Update_Lang ();
		yield return new  WaitForSeconds (.1f);
		AudioListener.volume = 1;
	}

	private void Update_Music_Count(string track_name){
		// The count is shown against a fixed total of 5 in both the counter and the music panel.
		music_count.text = _Settings.Get_Music_Count ().ToString () + "/5";
		music_slots.text = music_count.text;
		music_name.text = track_name;
		// A chosen track other than "_Original" removes the language helper attached to the track
		// name text.
		if (track_name != "_Original") {
			Destroy (current_music_assist);
		}
		// When no music count remains, the video option replaces the counter. Nothing in this
		// class shows the counter again.
		if(!_Settings.Have_Music_Count()){
			Chnage_To_Video_UI();
		}
	}

	private void Update_Best(Mode_Type m){
		best_score.text = Game_Center_MANAGER.Get_High_Score (m).ToString ();
	}

	private void Update_Lang(){
		// Setting value fires onValueChanged if the index changes, and Language_DropDown then
		// calls back here once. The second call sets the same value, so the event does not fire
		// again.
		languages.value = (int)_Settings.Get_Selected_Lang ();
		Lang_Manager.Update_Lang_Settings ();
	}

	private void Chnage_To_Video_UI(){
		video_rect.gameObject.SetActive (true);
		counter_rect.gameObject.SetActive (false);
	}
}
