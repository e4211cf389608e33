/*
 * Turns a Rig_Generator's generate flag on while a 2D collider on layer 1 is inside this trigger,
 * and off when it leaves.
 */
using UnityEngine;

public class rig_trigger : MonoBehaviour {
    [SerializeField]
    private Rig_Generator rig_gen;

	// Use this for initialization
	void Start () {
	
	}

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.layer == 1)
        {
            rig_gen.generate = true;
        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.layer == 1)
        {
            // Any layer-1 exit clears the flag, even if another layer-1 collider is still inside.
            rig_gen.generate = false;
        }
    }
}
