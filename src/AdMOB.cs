/*
 * Drives Android interstitial ads through the AdMob client. Start does nothing when _Settings
 * reports ads disabled; otherwise it initializes the client, subscribes to its loaded and closed
 * events and requests the first ad. Show_Inter displays the ad, and each close schedules a new
 * load request five seconds later.
 */
using UnityEngine;
using System.Collections;


public class AdMOB : MonoBehaviour {

	[SerializeField] private string id_iOS_banner = "YOUR_ADMOB_IOS_BANNER_ID";
	[SerializeField] private string id_iOS_inter = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";

	[SerializeField] private string id_Android_banner = "YOUR_ADMOB_ANDROID_BANNER_ID";
	[SerializeField] private string id_Android_inter = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";

	private bool is_inter_ready_android;

	void Start () {

	
		if (!_Settings.Is_Ads_Enabled()) {
			
			return;
		}
		
		Create_Inter ();

	}



	public int inter_count;

	public int max_inter_count = 5;

	#region BANNER

	public void Create_Banner()
	{

	}

	public void Destroy_Banner()
	{

	}

	public void Show_Banner()
	{

	}

	public void Hide_Banner()
	{

	}
	#endregion

	#region INTERSTITIAL


	/// <summary>
	/// Start calls this once; each call adds the loaded and closed handlers again, so repeated
	/// calls would raise each callback more than once.
	/// </summary>
	public void Create_Inter()
	{

		AndroidAdMob.Client.Init (id_Android_inter);

		AndroidAdMob.Client.OnInterstitialLoaded += OnInterstisialsLoaded;
		AndroidAdMob.Client.OnInterstitialClosed += OnInterstisialsClosed;

		AndroidAdMob.Client.LoadInterstitialAd();

	}

	public void Show_Inter()
	{

		if (_Settings.Is_Ads_Enabled ()) {

			AndroidAdMob.Client.ShowInterstitialAd ();

			is_inter_ready_android = false;

		}


	}


	void OnInterstisialsClosed()
	{
		StartCoroutine(Late_Load ());

	}

	void OnInterstisialsLoaded()
	{
		is_inter_ready_android = true;

	}


	/// <summary>
	/// The wait runs as a coroutine on this MonoBehaviour, so deactivating its GameObject stops the
	/// pending reload.
	/// </summary>
	IEnumerator Late_Load() {

		yield return new WaitForSeconds (5.0f);

		AndroidAdMob.Client.LoadInterstitialAd();
	}


	#endregion

}
