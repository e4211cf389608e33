/*
 * Spins the object about its local y axis at a base speed, plus a bass-driven boost when that
 * boost falls within bounds. It runs only while the renderer is visible.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

    private Transform trans;
    [SerializeField]
    private float coeff = 1000;
    [SerializeField]
    private float self_speed = 50;
    private float speed;
    [SerializeField]
    private float min = 1, max = 1000;
    [SerializeField]
    private int dir = 1;

    // Use this for initialization
    void Start () {
        trans = transform;
        // Disables the component until Unity reports the object as visible.
        OnBecameInvisible();
    }
    private void OnBecameVisible()
    {
        enabled = true;
    }
    private void OnBecameInvisible()
    {
        enabled = false;
    }

    // Update is called once per frame
    void Update () {
        // For example, a bass value of 0.05 with coeff 1000 gives a boost of 50.
        speed = _Vis_Manager_Controller.Get_Bass_Value() * coeff;

        // A boost below min or above max is dropped entirely, not clamped.
        if(speed < min || speed > max)
        {
            speed = 0;
        }
        // Here rotation is in degrees per second; the example boost gives dir * (50 + 50) = 100
        // deg/s.
        trans.Rotate(0, dir * (self_speed + speed) * Time.deltaTime, 0,Space.Self);
    }
}
