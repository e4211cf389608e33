/*
 * Shows one random word from words that rises and fades over 2 seconds, then is destroyed. words
 * must not be empty.
 */
using UnityEngine;

public class Text_Up : MonoBehaviour {

    public string[] words;
    private TextMesh tmesh;

    private Vector3 v;

	void Start () {

        v = new Vector3(0, 1, 0);
        tmesh = GetComponent<TextMesh>();

        tmesh.text = words[Random.Range(0, words.Length)];

        // The tween value runs from 1 to 0 and is used directly as alpha, while each update raises
        // the text by 0.02.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 2f, "onupdate", "_update"));
        Invoke("Delay", 2f);
	}



    void _update(float f){
        tmesh.transform.position += v * 0.02f;
        tmesh.color = new Color(tmesh.color.r, tmesh.color.g, tmesh.color.b, f);
    }


    void Delay(){
        Destroy(gameObject);
    }
}
