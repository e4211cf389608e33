/*
 * Shows a combo label with optional sound and an arrow animation. After 1.8 seconds it plays the
 * end animation, then destroys itself 1 second later.
 */
using UnityEngine;
using System.Collections;

public class Text_Combo : MonoBehaviour {

    public bool have_audio;
    public TextMesh _text;

	void Start () {
        if(have_audio){
            GetComponent<AudioSource>().Play();
        }

        GetComponent<Animation>().Play("combo_arrow");
        StartCoroutine(Delay(1.8f));
	}



    public void Set_Text(string s){
        _text.text = s;
    }



    IEnumerator Delay(float t){
        yield return new WaitForSeconds(t);
        GetComponent<Animation>().Play("combo_arrow_end");

        Destroy(gameObject, 1f);
    }



}
