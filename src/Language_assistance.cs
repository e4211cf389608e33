using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Binds one UI Text to a localized id. On enable it sets the font and string for
/// _Settings.selected_language and subscribes to Lang_Manager.OnLangChange. On disable it
/// unsubscribes. Each update then fires OnTextUpdate 0.05 s later through a coroutine.
/// </summary>
public class Language_assistance : MonoBehaviour {

	[SerializeField] Text _text;
	[SerializeField] string id;
	[SerializeField] bool debug;
	[SerializeField] UnityEvent OnTextUpdate;
	[SerializeField] bool upper_case = true;

	public string Get_Text_String()
	{
		return Lang_Manager.Get_UI_Text (_Settings.selected_language, id, upper_case);
	}

	void OnEnable()
	{
		if (_text == null) 
		{ 
			// With no Text assigned, it falls back to one on the same GameObject.
			_text = GetComponent<Text> ();
		}

		_Update ();

		// Subscribing after the first _Update keeps the handler count at one per enable, since
		// OnDisable removes it.
		Lang_Manager.OnLangChange += _Update;  
	}

	void OnDisable()
	{	
		Lang_Manager.OnLangChange -= _Update;
	}

	/// <summary>
	/// The short delay lets listeners of OnTextUpdate run after the new text is applied.
	/// </summary>
	IEnumerator Late_Update()
	{ 
		yield return new WaitForSeconds (0.05f);

		OnTextUpdate.Invoke ();
	}

	public void _Update()
	{
		_text.font = Lang_Manager.Get_UI_Font (_Settings.selected_language);
		string s = Lang_Manager.Get_UI_Text (_Settings.selected_language, id, upper_case);

		_text.text = s;
		if (debug) {
			Debug.Log (s);
		}

		// An error string hides the Text; a later valid one shows it again.
		if (s.Contains ("#ERROR")) {
			_text.enabled = false;
		} else {
			_text.enabled = true;
		}

		if (OnTextUpdate != null) {

			StartCoroutine (Late_Update ());
		}
	}
}
