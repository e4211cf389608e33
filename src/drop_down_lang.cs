/*
 * At Start, rewrites a language label written in capitals in title case, for example DEUTSCH
 * becomes Deutsch. Korean gets the second font, and every other matched language gets the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class drop_down_lang : MonoBehaviour
{
    [SerializeField]
    Font[] fonts;
	void Start () 
    {
        Text t = GetComponent<Text>();
        // Matching is exact and case-sensitive, so the label must still hold its original text
        // when Start runs. Text that matches no case is left unchanged.
        switch (t.text)
        {
            case "ENGLISH":
                t.text = "ENGLISH";
                t.font = fonts[0];
                break;
            case "DEUTSCH":
                t.text = "Deutsch";
                t.font = fonts[0];
                break;
            case "FRANCAIS":
                t.text = "Francais";
                t.font = fonts[0];
                break;
            case "РУССКИЙ":
                t.text = "Русский";
                t.font = fonts[0];
                break;
            case "ITALIANO":
                t.text = "Italiano";
                t.font = fonts[0];
                break;
            case "ESPANOL":
                t.text = "Espanol";
                t.font = fonts[0];
                break;
            case "PORTUGUES":
                t.text = "Portugues";
                t.font = fonts[0];
                break;
            case "简体中文":
                t.text = "简体中文";
                t.font = fonts[0];
                break;
            case "繁體中文":
                t.text = "繁體中文";
                t.font = fonts[0];
                break;
            case "日本語":
                t.text = "日本語";
                t.font = fonts[0];
                break;
            case "한국어":
                t.text = "한국어";
                t.font = fonts[1];
                break;         
        }
    }
}
