/*
 * Switches one shared material between two colors depending on whether the selected music band is
 * above a threshold. Start puts the same material on every listed renderer, so each SetColor call
 * in FixedUpdate recolors all of them at once.
 */
using UnityEngine;

public class Colorizer : MonoBehaviour {
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private float min;
    [SerializeField]
    private Renderer[] renderer_s;
    [SerializeField]
    private Material shared_mat;
    [SerializeField]
    private Mat_Mode[] mode_s;
    [SerializeField]
    private string[] color_name;
    [SerializeField]
    private Color enabled_color;
    [SerializeField]
    private Color disabled_color;
    [SerializeField]
    private float coeff = 0.003f;
    [SerializeField]
    private float max = 100;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < renderer_s.Length; i++)
        {
            // Sharing one material is what lets a single SetColor below reach every renderer.
            renderer_s[i].sharedMaterial = shared_mat;
        }
    }
    private void FixedUpdate()
    {
        // Any mode the switch does not list leaves the value at 0.
        float vis_value = 0;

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

            case Mode.V:
                vis_value = Music_Effect.packagedData;
                break;
        }
        // The value is scaled before the comparison; for example, 500 * 0.003 = 1.5, which passes
        // a min of 1 and selects enabled_color.
        if (vis_value * coeff > min)
        {
            // Only the first property name is used, so color_name needs at least one entry.
            shared_mat.SetColor(color_name[0], enabled_color);
        }
        else
        {
            shared_mat.SetColor(color_name[0], disabled_color);
        }
    }
}
