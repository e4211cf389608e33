/*
 * A colored sphere that judges pieces reaching it. On trigger with a layer-10 Element marked
 * check_finish, a matching color plays effects and adds to the score through Game_Manager. A
 * mismatch ends the game and swaps the sphere to the inactive material. An unmarked piece only
 * plays effects, and in all three cases the piece is destructed. Other methods animate the laser,
 * the attention wobble and the trail. Reset restores the position, column and materials captured
 * in Start.
 */
using UnityEngine;
using System.Collections;

using ParticlePlayground;

public class Matcher : MonoBehaviour {

    public Color_Type _type;
    public bool _active;

    public int column_index;
    /// <summary>
    /// Copied in Start so Reset can restore column_index after outside code changes it.
    /// </summary>
    private int init_column_index;

	public GameObject _3d;
	public GameObject laser_3d;


    public ParticleSystem aura;
    public ParticleSystem sparkle;

    public PlaygroundParticlesC collector;

    public ParticleSystem[] death;

    public GameObject trail;

    public MeshRenderer laser_rend;

    private Game_Manager g_manager;

    private Animation _3d_anim;

    /// <summary>
    /// Instances taken from "outer" and "inner" in Start; Reset puts them back after Death replaced
    /// them.
    /// </summary>
    private Material mat_1;
    private Material mat_2;

    public float init_pose_x;
    public Material inactive_mat;



    private void Start(){
        _active = true;
        aura.Stop();
        collector.Emit(false);
        mat_1 = _3d.transform.FindChild("outer").GetComponent<MeshRenderer>().material;
        mat_2 = _3d.transform.FindChild("inner").GetComponent<MeshRenderer>().material;

        // The scene must contain an object named "_Game_Manager" when Start runs.
        g_manager = GameObject.Find("_Game_Manager").GetComponent<Game_Manager>();

        _3d_anim = _3d.GetComponent<Animation>();

        init_pose_x = transform.localPosition.x;

        init_column_index = column_index;

        trail.SetActive(false);

		laser_3d.SetActive(false);
    }



    //анимация лазерной линии и самого лазера
	public IEnumerator Laser_Anim(){

		laser_3d.SetActive(true);

		Laser_Direction();

        // The default clip is rewound to time 0, sampled and stopped so the next animation starts
        // from its rest pose.
        _3d_anim[_3d_anim.clip.name].time = 0f;
        _3d_anim.Sample();
        _3d_anim.Stop(_3d_anim.clip.name);

        _3d_anim.Play("laser_throw");

        // Over 2.5 seconds, offset_flow is called with values from 0 to 30 to scroll the laser
        // texture, the same span the coroutine waits before hiding the laser.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 30, "time", 2.5f, "onupdate", "offset_flow"));

		yield return new WaitForSeconds(2.5f);

		laser_3d.SetActive(false);
	}



    //покачивание светящегося шарика
    public void Start_Attention(){

        if(!gameObject.activeSelf)
            return;

        _3d_anim[_3d_anim.clip.name].time = 0f;
        _3d_anim.Sample();
        _3d_anim.Stop(_3d_anim.clip.name);

        _3d_anim.Play("_attention");
    }



    //остановка анимации покачивания
    public void Stop_Attention(){
        if(!gameObject.activeSelf)
            return;

        _3d_anim.Stop();
        transform.localScale = new Vector3(1f, 1f, 1f);
    }



    //управление текстурой лазера
	void offset_flow(float f){
		// Reading .material gives this renderer its own material copy, so only this laser scrolls.
		laser_rend.material.SetTextureOffset ("_MainTex", new Vector2(0, f));
	}



    //озвращет сфере все изначальные настройки
    public void Reset(){
        iTween.MoveTo(gameObject, iTween.Hash("x", init_pose_x, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeInBack));

        column_index = init_column_index;

        _3d.transform.FindChild("outer").GetComponent<MeshRenderer>().material = mat_1;
        _3d.transform.FindChild("inner").GetComponent<MeshRenderer>().material = mat_2;

        _3d.transform.localEulerAngles = Vector3.zero;
        _3d.transform.localScale = Vector3.one;
        _3d.transform.localPosition = Vector3.zero;
    }



    //анимация включения трэйла
    public IEnumerator Trail_Enabler(){
        yield return new WaitForSeconds(1f);
        trail.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        trail.SetActive(false);
    }



    //направление анимации лазера
    void Laser_Direction(){
        if(Game_Manager.global_direction == -1){
            _3d.transform.localScale = new Vector3(1, 1, 1);
        }else if(Game_Manager.global_direction == 1){
            _3d.transform.localScale = new Vector3(1, 1, -1);
        }
    }



    //шарик при "смерти" (ошибку при нажатии)
    void Death(){

        // Needs at least three particle systems in death.
        death[0].Play();
        death[1].Play();
        death[2].Play();

        _3d.transform.FindChild("outer").GetComponent<MeshRenderer>().material = inactive_mat;
        _3d.transform.FindChild("inner").GetComponent<MeshRenderer>().material = inactive_mat;

    }



    private void OnTriggerEnter(Collider col){

        // Layer 10 holds element colliders. The Element is looked up on the parent, and its result
        // is used without a null check.
        if(_active && col.gameObject.layer == 10){

            Element elem = col.GetComponentInParent<Element>();
            if(elem.check_finish){

                if(elem._color == _type){

                    aura.playbackSpeed = 2f;
                    aura.Play();
                    sparkle.Play();

                    Audio_Manager._Play(6, 0.2f);
                    // The rotation starts only when nothing is playing, so a running attention or
                    // laser animation is not cut off.
                    if(!_3d_anim.isPlaying){
                        _3d_anim.Play("inner_rotation");
                    }

                    g_manager.Update_SCORE(g_manager.Combo_Check(), false);

                }else{

                    g_manager._Game_OVER();
                    Death();

                    Audio_Manager._Play(6, 0.2f);
                    if(!_3d_anim.isPlaying){
                        _3d_anim.Play("inner_rotation");
                    }

                }

            }else{

                aura.playbackSpeed = 2f;
                aura.Play();
                sparkle.Play();

            }

            // Runs in every branch so a piece is counted or judged once and then removed.
            elem.Destruct();

        }

    }

}
