/*
 * Each physics step squares a music level and writes it, times coeff, into a float property of
 * mat.
 */
using UnityEngine;

public class MProperty_by_Music : MonoBehaviour {
	
	[SerializeField] private Material mat;
	[SerializeField] private string property;
	[SerializeField] private Mode mode;

	[SerializeField] private float coeff;

	 private float vis_value;

	void FixedUpdate () {

        switch(mode){
            case Mode.B: vis_value = _Vis_Manager_Controller.Get_Bass_Value(); break;
            case Mode.H: vis_value = _Vis_Manager_Controller.Get_High_Value(); break;
            case Mode.M: vis_value = _Vis_Manager_Controller.Get_Mid_Value(); break;
        }

        // Squaring exaggerates peaks; for example, a level of 0.5 gives 0.25 * coeff.
        mat.SetFloat(property, vis_value * vis_value * coeff);
	}
}
