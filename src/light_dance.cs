/*
 * Drives the _AmbientPower of one material from a music band value. The material is assigned
 * directly, so every renderer that uses it changes together.
 */
using UnityEngine;

public class light_dance : MonoBehaviour {
    [SerializeField]
    private Material light_mat;
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private float coeff = 1;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;

    /// <summary>
    /// Kept between steps, so a mode the switch does not list keeps the last value.
    /// </summary>
    private float vis_value;

    void FixedUpdate () {

        switch (mode)
        {
            case Mode.B:
                vis_value = _Vis_Manager_Controller.Get_Bass_Value();
                break;
            case Mode.H:
                vis_value = _Vis_Manager_Controller.Get_High_Value();
                break;
            case Mode.M:
                vis_value = _Vis_Manager_Controller.Get_Mid_Value();
                break;
        }

        // Exclusive bounds; outside them the material keeps its last power.
        if (vis_value > min && vis_value < max)
        {    
            // For example, a value of 30 with coeff 0.05 sets a power of 1.5.
            light_mat.SetFloat("_AmbientPower", vis_value * coeff);        
        }
    }
}
