/*
 * Controls the group of matchers as a whole. Set_Pos and the Reset coroutine slide the group along
 * local Z with iTween. Enable_Laser_Line and Disable_Laser_Line play the "laser_open" animation
 * forward or backward. Delayed coroutines switch the matcher objects and the laser effect on or
 * off around that animation. Activate_Borders swaps between the matcher and ground colliders and
 * the two border colliders.
 */
using UnityEngine;
using System.Collections;

public class Matcher_Parent : MonoBehaviour {

    [SerializeField] private Matcher[] matcher_s;
    [SerializeField] private Collider[] matcher_coll_s;
    [SerializeField] public Transform up;
    [SerializeField] public Transform down;

    private Animation matcher_anim;
    public GameObject laser_effect;
    public Collider border_up;
    public Collider border_down;
    public Collider ground_col;



    private void Awake(){
        matcher_anim = GetComponent<Animation>();
    }





    //активация крайних коллайдеров
    public void Activate_Borders(bool b){
        border_up.enabled = b;
        border_down.enabled = b;
        for(int i = 0; i < matcher_s.Length; i++){
            matcher_coll_s[i].enabled = !b;
        }
        ground_col.enabled = !b;
    }




    //задержка на анимацию матчеров перед их отключением
    IEnumerator Disable_Matchers(float t){
        yield return new WaitForSeconds(t);
        for(int i = 0; i < 4; i++){
            matcher_s[i].gameObject.SetActive(false);
        }
    }



    //возвращаем матчеры
    IEnumerator Enable_Matchers(float t){
        yield return new WaitForSeconds(t);
        for(int i = 0; i < 4; i++){
            matcher_s[i].gameObject.SetActive(true);
        }
    }

    //включаем/выключаем лазер
    IEnumerator Enable_Laser(float t, bool b){
        yield return new WaitForSeconds(t); 
        laser_effect.SetActive(b); 
    }





    //сброс матчера при создании нового уровня
    public IEnumerator Reset(bool child_reset = false, float dest = 0, float t = 0){
        yield return new WaitForSeconds(t);

        Set_Pos(dest);

        if(child_reset){
            for(int i = 0; i < matcher_s.Length; i++){
                matcher_s[i].Reset();
            }
        }
    }



    // перемещение матчера
    public void Set_Pos(float dest, float t = 0.4f){
        iTween.MoveTo(gameObject, iTween.Hash("z", dest, "islocal", true, "time", t, "easetype", iTween.EaseType.easeInOutQuart));
    }






    //запуск анимации лазера и связанных с этим функций
    public void Enable_Laser_Line(bool laser_show = true, bool matcher_hide = true){

        if(laser_show){
            StartCoroutine(Enable_Laser(0f, true));
        }

        matcher_anim["laser_open"].speed = 1f;
        matcher_anim["laser_open"].normalizedTime = 0f;
        matcher_anim.Play("laser_open");


        if(matcher_hide)
            StartCoroutine(Disable_Matchers(1f));
    }




    //возвращаемся к начальному состоянию матчера
    public void Disable_Laser_Line(bool laser_hide = true, bool matcher_show = true){

        if(laser_hide){
            StartCoroutine(Enable_Laser(1f, false));
        }

        // Playing at speed -1 from normalizedTime 1 runs the opening in reverse. The matchers
        // return at once, and the laser goes off only after 1 second, which mirrors the opening
        // order.
        matcher_anim["laser_open"].speed = -1f;
        matcher_anim["laser_open"].normalizedTime = 1f;
        matcher_anim.Play("laser_open");


        if(matcher_show)
            StartCoroutine(Enable_Matchers(0f));
    }



}
