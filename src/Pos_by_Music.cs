/*
 * Offsets one local axis of the object from its starting position in proportion to a music band
 * value. It works only while the object is visible: Start disables it when a MeshRenderer is
 * present, and Unity's visibility callbacks turn it back on and off.
 */
using UnityEngine;

public class Pos_by_Music : MonoBehaviour {

    public Pos pos;
    public Mode mode;
    [SerializeField]
    private float height;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;

    private Transform trans;
    private Vector3 init_pose;
    /// <summary>
    /// Kept between frames, so a mode the switch does not list keeps the previous value, which is 0
    /// if none was ever read.
    /// </summary>
    private float vis_value;


    // Use this for initialization
    void Start () {
        trans = transform;
        // Base position that offsets are added to; Reposit can replace it later.
        init_pose = transform.localPosition;

        if(GetComponent<MeshRenderer>() != null)
        {
            // Disables the component until the renderer reports being visible.
            OnBecameInvisible();
        }
    }
    public void Reposit(Vector3 v)
    {
        init_pose = v;
    }
    private void OnBecameVisible()
    {
        enabled = true;
    }
    private void OnBecameInvisible()
    {
        enabled = false;
    }
    void Update () {
        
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
        
        // Both bounds are exclusive; a value outside them leaves the object where it was last
        // placed rather than returning it to init_pose.
        if (vis_value > min && vis_value < max)
        {
            switch (pos)
            {
                case Pos._x:
                    // Only the chosen axis changes; for example, init x 1, value 50 and height
                    // 0.02 give x = 2.
                    trans.localPosition = new Vector3(init_pose.x + vis_value * height, trans.localPosition.y, trans.localPosition.z);
                    break;
                case Pos._y:
                    trans.localPosition = new Vector3(trans.localPosition.x, init_pose.y + vis_value * height, trans.localPosition.z);
                    break;
                case Pos._z:
                    trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, init_pose.z + vis_value * height);
                    break;
            }
        }
    }
}
