/*
 * Serves localized strings and fonts from static arrays indexed by Lang_Type's int value. Awake
 * copies the inspector arrays into the statics, so lookups work only after an instance has awoken.
 * Get_UI_Text splits a language's text asset on '*' and finds the entry whose text from index 3
 * begins with the id. It then returns the rest after one separator character, without newlines.
 * Update_Lang_Settings raises OnLangChange so subscribers refresh.
 */
using UnityEngine;



public enum Lang_Type
{ 
	en = 0, // english
	de = 1, // german
	fr = 2, // french
	ru = 3, // russian
	it = 4, // italian
	es = 5, // espaniol

	po = 6, // portugues
	ch_s = 7, // chinese simplified
	ch_t = 8, // chinese traditional
	jp = 9, // japanese
	ko = 10 // korean
}

public class Lang_Manager : MonoBehaviour  
{
	[Header("en=0   de=1   fr=2   ru=3   it=4   es=5")]
	[Header("po=6   ch_s=7   ch_t=8   jp=9   ko=10")][Space(20)][SerializeField]

	TextAsset[] text_DataBase;
	[SerializeField] Font[] font_DataBase;

	static TextAsset[] text_base_static;
	static string[] str_by_line;
	static Font[] font_base_static;

	public delegate void OnLanguageChangeEvent();
	public static event OnLanguageChangeEvent OnLangChange;

	void Awake()
	{
		text_base_static = text_DataBase;
		font_base_static = font_DataBase;
	}

	public static void Update_Lang_Settings(){
		if (OnLangChange != null) {
			OnLangChange ();
		}
	}

	public static Font Get_UI_Font(Lang_Type curr_lang)
	{
		// Both arrays must list assets in Lang_Type order, because the enum value is used directly
		// as the index.
		return font_base_static [(int)curr_lang];
	}

	public static string Get_UI_Text(Lang_Type curr_lang, string id, bool upper = false)
	{
		string text = text_base_static[(int)curr_lang].text;

		str_by_line = text.Split (new char[] {'*'});
		string result = string.Empty;

		for (int i = 0; i < str_by_line.Length; i++)
		{
			// For id "ok", an entry "abcok=Yes" matches and j = 3 + 2 + 1 = 6, giving "Yes". If
			// nothing matches, the result stays empty. The first match wins.
			if (str_by_line[i].Substring (3, id.Length) == id) {

				int j = 3 + id.Length + 1;

				result = str_by_line [i].Substring (j, str_by_line [i].Length - j);

				break;
			}
		}

		result = result.Replace("\n", string.Empty);

		if (upper) {
			result = result.ToUpper ();
		}

		return result;
	}
}
