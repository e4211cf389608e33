/*
 * Moves a target transform to a new height relative to this object when a 2D collider named
 * "border_col" enters this trigger.
 */
using UnityEngine;

public class border_trigger : MonoBehaviour {
    public Transform target;
    public float destination;
    public Back_Manager bg;


    private void OnTriggerEnter2D(Collider2D col)

    {
        if(col.name == "border_col")
        {
            // x and z are set to 0 rather than kept, and the new y is this object's local y plus
            // destination.
            target.localPosition = new Vector3(0, transform.localPosition.y + destination, 0);
        }

    }
}
