/*
 * Scrolls a menu background piece forward along local Z and jumps it to pick_point when it touches
 * layer 4, so the pieces repeat.
 */
using UnityEngine;

public class Menu_Back_Looper : MonoBehaviour {

    [SerializeField] private float init_speed = 1f;


    [SerializeField] private Transform pick_point;
    [SerializeField] private Collider coll;

    private Vector3 init_pos;
    private Transform _trans;


	void Start () {
        init_pos = transform.position;
        _trans = transform;
	}
	



	void Update () {
        // Moves init_speed units per rendered frame, not per second.
        _trans.Translate(0, 0, init_speed, Space.Self);
	}


    private void OnTriggerEnter(Collider col){
        if(col.gameObject.layer == 4){
            Change();
        }
    }





    /// <summary>
    /// Skipped on the first enable, which comes before Start caches _trans.
    /// </summary>
    private void OnEnable(){
        if(_trans)
            Reset();
    }







    public void Reset(){
        _trans.position = init_pos;
        coll.enabled = true;
    }


    public void Change(){
        _trans.position = pick_point.position;
    }
}
