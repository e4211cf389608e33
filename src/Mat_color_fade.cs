/*
 * While enabled, tweens a float of mat to "to" and back to "from", each over duration, without
 * stopping.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Mat_color_fade : MonoBehaviour {

    [SerializeField] private Material mat;
    [SerializeField] private string param;
    [SerializeField] private float from;
    [SerializeField] private float to;
    [SerializeField] private float duration;


	private void OnEnable () {
        // Starting the coroutine by name lets OnDisable stop it by name. Each cycle restarts
        // itself under that same name.
        StartCoroutine("fade");
	}






    private void OnDisable(){
        StopCoroutine("fade");
    }






    IEnumerator fade(){
        mat.DOFloat(to, param, duration);
        yield return new WaitForSeconds(duration);
        mat.DOFloat(from, param, duration);
        yield return new WaitForSeconds(duration);
        StartCoroutine("fade");
    }




}
