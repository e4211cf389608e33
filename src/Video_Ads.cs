/*
 * Initializes Unity Ads with the Android game ID when the platform supports it. Show plays the
 * video placement if it is ready, then opens Media_Android.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class Video_Ads : MonoBehaviour {

	[SerializeField] private bool test_mode;


	[SerializeField] private string id_iOS = "YOUR_UNITY_ADS_IOS_GAME_ID";
	[SerializeField] private string id_Android = "YOUR_UNITY_ADS_ANDROID_GAME_ID";


	 private void Start () {

		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Advertisement.Initialize (id_Android, test_mode);
		}
	
	}

	public void Show()
	{

		if (Advertisement.IsReady ("video")) {

			Advertisement.Show ("video");

		}

		// Runs whether or not an ad was shown, because Advertisement.Show returns without waiting
		// for the ad to end.
		Media_Android _mr = GameObject.Find ("Canvas_ANDROID_MUSIC").GetComponent<Media_Android> ();
		_mr.Open ();

	}

}
