/*
 * Static helpers for platform services: opening URLs, Facebook and Twitter share dialogs and
 * pages, store rating, network checks, system language, screen sleep, frame rate, the handheld
 * activity spinner and achievement lookup. Each method calls Unity's Application, Screen, Handheld
 * or Social APIs directly and keeps no state between calls.
 */
using UnityEngine;

public class Services : MonoBehaviour
{
	public static void OpenURL(string s)
	{
		Application.OpenURL(s);
	}
	
	public static void Rate_Us( string ios_app_id = "", string android_boundle = "" )
	{
		Application.OpenURL ( "market://details?id=" + android_boundle );
	}
	
	public static bool Have_Mobile_Internet()
	{
		// Carrier data and local area network both count as connected; only NotReachable gives
		// false.
		if ( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
			 ||
			 Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork )
		{
			return true;
		}
		
		return false;
	}
	
	public static void FB_Share( string AppId, 
								 string link, 
								 string pictureLink, 
								 string name, 
								 string caption, 
								 string description, 
								 string redirectUri )
	{
		string baseURL = "http://www.facebook.com/dialog/feed";
		
		// A null or empty redirect falls back to a fixed default address.
		if ( string.IsNullOrEmpty ( redirectUri ) )
		{
			redirectUri = "http://www.facebook.com";
		}
		
		// Every value except AppId is URL-escaped before it is appended as a query parameter.
		Application.OpenURL ( baseURL + 
							  "?app_id=" + AppId + 
							  "&link=" + WWW.EscapeURL ( link ) +
							  "&picture=" + WWW.EscapeURL ( pictureLink ) +
							  "&name=" + WWW.EscapeURL ( name ) +
							  "&caption=" + WWW.EscapeURL ( caption ) +
							  "&description=" + WWW.EscapeURL ( description ) +
							  "&redirect_uri=" + WWW.EscapeURL ( redirectUri ) );
	}
	
	public static void FB_Open_Page ( string id_andr_digit = "", string id_ios_digit = "" )
	{
		Application.OpenURL ( "fb://page/" + id_andr_digit );
	}
	
	public static void TW_Share ( string text,
							 string url,
							 string related, 
							 string lang = "en" )
	{
		string baseUrl = "http://twitter.com/intent/tweet";

		// All four values are URL-escaped; lang is "en" unless the caller passes another.
		Application.OpenURL ( baseUrl + 
							  "?text="+ WWW.EscapeURL ( text ) +
							  "&url=" + WWW.EscapeURL ( url ) +
							  "&related=" + WWW.EscapeURL ( related ) +
							  "&lang=" + WWW.EscapeURL ( lang ) );
	}

	public static void TW_Open_Page ( string id_andr = "", string id_ios = "" )
	{
		Application.OpenURL ( "twitter://user?user_id="+ id_andr );
	}
	
	public static string Get_System_Language()
	{
		return Application.systemLanguage.ToString ();
	}
	
	public static void Screen_Never_Sleep()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public static void Set_Framerate( int f )
	{
		Application.targetFrameRate = f;
	}
	
	public static void Spinner_Loader_Start()
	{
		// The small indicator style is set before the spinner starts, so it applies to this run.
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
	}

	static void Spinner_Loader_Stop()
	{
		Handheld.StopActivityIndicator();
	}
	
	public static bool Has_Achived( string id )
	{
		bool cmp = false;
		// cmp is set inside the LoadAchievements callback, which scans for a completed achievement
		// with a matching id and stops at the first hit.
		Social.LoadAchievements( achievements =>
		{
			if ( achievements.Length > 0 )
			{
				foreach ( var a in achievements )
				{ 
					if ( id == a.id && a.completed )
					{
						cmp = true;
						break;
					}
				}
			}
		} );
		return cmp;
	}
}
