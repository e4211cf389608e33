/*
 * Toggles the first child of Canvas_Loading. Show_UI finds and caches that object, so Hide_UI,
 * including Start's call, does nothing until Show_UI has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading_UI : MonoBehaviour {

    private GameObject ui_g;

	void Start () {
        Hide_UI();
	}

    public void Show_UI()
    {
        ui_g = GameObject.Find("Canvas_Loading");

        ui_g.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void Hide_UI()
    {
        if (ui_g != null)
        {
            ui_g.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
