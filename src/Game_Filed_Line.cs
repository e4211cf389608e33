/*
 * A field line sprite identified by two indices. It shakes and flashes to a target alpha, then
 * eases back to its starting color.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Game_Filed_Line : MonoBehaviour {

    [SerializeField] private SpriteRenderer sp_rend;
    [SerializeField] private int ind_1;
    [SerializeField] private int ind_2;

    private Color init_color;
    [SerializeField] private float alpha = 1;
    [SerializeField] private float duration = 0.5f;


	void Start () {
        init_color = sp_rend.color;
	}



    /// <summary>
    /// The match ignores order, so with indices 2 and 5, both Check(2,5) and Check(5,2) return
    /// true.
    /// </summary>
    public bool Check(int i1, int i2){
        if((i1 == ind_1 && i2 == ind_2)||(i2 == ind_1 && i1 == ind_2)){
            return true;
        }else{
            return false;
        }
    }







    public void Fade(){
        StartCoroutine(_fade());
    }

    /// <summary>
    /// The color captured in Start is the return target, so calling Fade again mid-flash still
    /// restores the original.
    /// </summary>
    IEnumerator _fade(){

        iTween.ShakePosition(sp_rend.gameObject, new Vector3(0.13f, 0f, 0f), 0.2f);
        sp_rend.DOColor(new Color(init_color.r, init_color.g, init_color.b, alpha), duration);

        yield return new WaitForSeconds(duration);

        sp_rend.DOColor(init_color, duration).SetEase(Ease.OutExpo);

    }


}
