/*
 * Scales the object along one local axis in proportion to a music band value, starting from the
 * scale it had at Start. It is active only while visible, as Unity's visibility callbacks turn it
 * on and off.
 */
using UnityEngine;

public class Scale_by_Music : MonoBehaviour {
    public Pos pos;
    public Mode mode;
    [SerializeField]
    private float height;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;

    private Transform trans;
    private Vector3 init_scale;
    /// <summary>
    /// Kept between frames, so a mode the switch does not list keeps the last value.
    /// </summary>
    private float vis_value;


    // Use this for initialization
    void Start () {
        trans = transform;
        // Base scale that offsets are added to.
        init_scale = transform.localScale;

        if (GetComponent<MeshRenderer>() != null)
        {
            // Disables the component until the renderer reports being visible.
            OnBecameInvisible();
        }
    }
    private void OnBecameVisible()
    {
        enabled = true;
    }
    private void OnBecameInvisible()
    {
        enabled = false;
    }
    void Update ()
    {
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

        // Both bounds are exclusive; outside them the object keeps its last scale.
        if (vis_value > min && vis_value < max)
        {
            switch (pos)
            {
                case Pos._x:
                    // Only the chosen axis changes; for example, init x 1, value 40 and height
                    // 0.05 give x scale 3.
                    trans.localScale = new Vector3(init_scale.x + vis_value * height, trans.localScale.y, trans.localScale.z);
                    break;
                case Pos._y:
                    trans.localScale = new Vector3(trans.localScale.x, init_scale.y + vis_value * height, trans.localScale.z);
                    break;
                case Pos._z:
                    trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y, init_scale.z + vis_value * height);
                    break;
            }
        }
    }
}
