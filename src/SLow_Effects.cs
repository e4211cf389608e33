/*
 * A slow-motion zone. Its trigger slows layer-10 elements that are not boosting and restores them
 * on exit. Start_Slow slides the zone in, plays its animation and sound, and enables the two
 * low-pass filters owned by Music_Controller. It also sets Game_Manager.slow_mo_spawn_time. After
 * 8 seconds, and any pause, it undoes these steps and slides the zone away. While ready is set,
 * Update pulses three sprites' alpha with the music.
 */
using UnityEngine;
using System.Collections;

public class SLow_Effects : MonoBehaviour {

	public SpriteRenderer[] gr_fade;
	public bool ready;
	public Game_Manager g_manager;


    private Music_Controller mus_control;
    private AudioLowPassFilter[] filters;



	void Start(){

        mus_control = GameObject.Find("_Music_Controller_").GetComponent<Music_Controller>();

        // The filters belong to Music_Controller; this component only toggles their enabled flag.
        filters = new AudioLowPassFilter[2];
        filters[0] = mus_control.filter_a;
        filters[1] = mus_control.filter_b;
	}





	void Update(){
		if(ready){
			// gr_fade needs three entries. At a music level of 100, the alphas come to 0.6, 1.1
			// and 0.8.
			gr_fade[0].color = new Color(gr_fade[0].color.r, gr_fade[0].color.g, gr_fade[0].color.b, Music_Effect.packagedData * 0.003f + 0.3f);
			gr_fade[1].color = new Color(gr_fade[1].color.r, gr_fade[1].color.g, gr_fade[1].color.b, Music_Effect.packagedData * 0.007f + 0.4f);
			gr_fade[2].color = new Color(gr_fade[2].color.r, gr_fade[2].color.g, gr_fade[2].color.b, Music_Effect.packagedData * 0.006f + 0.2f);
		}
	}



    private void OnTriggerEnter(Collider col){
        if(col.gameObject.layer == 10){
            Element elem = col.GetComponentInParent<Element>();
            if(!elem.boosting){
                // Change_Speed replaces the piece's per-mode speed, so leaving the zone sets speed
                // to 1 rather than the original value.
                elem.Change_Speed(0.4f);
            }
        }
    }



	private void OnTriggerExit(Collider col){
        if(col.gameObject.layer == 10){
            Element elem = col.GetComponentInParent<Element>();
            if(!elem.boosting){
                elem.Change_Speed(1f);
            }
        }
	}



	/// <summary>
	/// With after_pause set, the intro is skipped, so the call only times and runs the closing
	/// sequence.
	/// </summary>
	public IEnumerator Start_Slow(bool after_pause = false){

        if(!after_pause){
        	iTween.MoveTo(gameObject, iTween.Hash("z", -0.7f, "time", 0.6f, "easetype", iTween.EaseType.easeOutExpo));
        	yield return new WaitForSeconds(0.6f);

			GetComponent<Animation>().Play("SLow_Motion");

    		GetComponent<AudioSource>().Play();

            ready = true;

            filters[0].enabled = true;
            filters[1].enabled = true;

            Game_Manager.slow_mo_spawn_time = 0.5f;
        }

        yield return new WaitForSeconds(8f);

        // The pause is checked once a second, so closing can lag up to about a second after the
        // game resumes.
        while (In_Game_Menu.is_pause)
        	yield return new WaitForSeconds(1f);


        //закрываем эффект

        Game_Manager.slow_mo_spawn_time = 0f;

		ready = false;

        filters[0].enabled = false;
        filters[1].enabled = false;

        GetComponent<Animation>().Play("SLow_Motion_end");

        yield return new WaitForSeconds(0.3f);

        // This is the only exit path. It runs after the end animation has had 0.3 seconds.
        iTween.MoveTo(gameObject, iTween.Hash("z",-12f, "time", 0.7f, "easetype", iTween.EaseType.easeOutExpo));
	}



}
