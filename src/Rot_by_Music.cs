using UnityEngine;

/// <summary>
/// Spins the object about one local axis at a base rate, adding extra rotation in proportion to a
/// music band value when that value is within range.
/// </summary>
public class Rot_by_Music : MonoBehaviour {
    public Pos pos;
    public Mode mode;
    [SerializeField]
    private float height;
    [SerializeField]
    private float max = 100;
    [SerializeField]
    private float init_speed;
    [SerializeField]
    private float min;

    private Transform trans;
    private float vis_value;

    void Start () {
        trans = transform;
    }
	
    void Update ()
    {
        // A mode the switch does not list keeps the previous frame's value.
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

        if(vis_value < min || vis_value > max)
        {
            // Out-of-range input adds nothing, so only init_speed remains.
            vis_value = 0;
        }

        switch (pos)
        {
            case Pos._x:
                // The angle is in degrees per Update call and is not scaled by time; for example,
                // init_speed 1, value 20 and height 0.1 give 3 degrees a frame.
                trans.Rotate(init_speed + vis_value * height, 0, 0, Space.Self);
                break;
            case Pos._y:
                trans.Rotate(0, init_speed + vis_value * height, 0, Space.Self);
                break;
            case Pos._z:
                trans.Rotate(0, 0, init_speed + vis_value * height, Space.Self);
                break;
        }
    }
}
