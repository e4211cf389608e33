/*
 * Wires one button to open a store market link on click, and shows or hides that button on
 * request.
 */
using UnityEngine;

using UnityEngine.UI;

public class Promo : MonoBehaviour {

	[SerializeField] private Button btn_1;
	// Use this for initialization
	void Start () {
	
		btn_1.onClick.AddListener (()=>{
			Application.OpenURL("market://details?id=com.jalrotra.cubway");
		});
	}

	public void Hide_Promo()
	{
		btn_1.gameObject.SetActive (false);
	}

	public void Show_Promo()
	{

		btn_1.gameObject.SetActive (true);
	
	}
}
