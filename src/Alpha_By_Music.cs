/*
 * Sets this sprite's alpha each physics step from a music level read from _Vis_Manager_Controller,
 * where mode picks which getter supplies it. The sprite's original RGB, cached in Start, is kept
 * throughout.
 */
using UnityEngine;

public class Alpha_By_Music : MonoBehaviour {
	
	public Mode mode;

	private float vis_value;
	private SpriteRenderer sp_rend;

    [SerializeField] private float alpha = 0.5f;


    [SerializeField] private float height;
    [SerializeField] private float min;

    [SerializeField] private float max = 100f;
    private Color color;



	void Start () {
		sp_rend = GetComponent<SpriteRenderer>();
        color = sp_rend.color;
	}



	void FixedUpdate () {
		switch(mode){
			case Mode.B: vis_value = _Vis_Manager_Controller.Get_Bass_Value(); break;
			case Mode.H: vis_value = _Vis_Manager_Controller.Get_High_Value(); break;
			case Mode.M: vis_value = _Vis_Manager_Controller.Get_Mid_Value(); break;
		}
		// Alpha is vis_value * height + alpha; for example 0.2 * 2 + 0.5 gives 0.9.
		sp_rend.color = new Color(color.r, color.g, color.b, vis_value * height + alpha);
	}

}
