/*
 * Moves the object along one of its local axes at a constant rate in units per second. Another
 * component sets that rate through Set_speed.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
    [SerializeField]
    private Pos pos;
    /// <summary>
    /// Starts at 0, so the object stays still until Set_speed is called.
    /// </summary>
    private float speed;

    // Use this for initialization
    void Start () {
	}
    public void Set_speed(float s)
    {
        speed = s;
    }
	
    void Update () {
	    
        switch (pos)
        {
            case Pos._x:
                // Multiplying by Time.deltaTime makes speed a per-second rate, independent of
                // frame rate.
                transform.Translate(1 * speed * Time.deltaTime, 0, 0, Space.Self);
                break;
            case Pos._y:
                transform.Translate(0, 1 * speed * Time.deltaTime, 0, Space.Self);
                break;
            case Pos._z:
                transform.Translate(0, 0, 1 * speed * Time.deltaTime, Space.Self);
                break;
        }
    }
}
