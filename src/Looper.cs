/*
 * Moves this object along one local axis every physics step. On touching layer 11 it jumps to
 * pick_point and optionally sends funcName to reciver, which makes a repeating track. Boost
 * disables the collider and switches to a fixed speed, so the jump back stops happening until
 * Reset.
 */
using UnityEngine;

public class Looper : MonoBehaviour {

    [SerializeField] private Pos pos = Pos._z;
    [SerializeField] private float init_speed = 1f;
    [SerializeField] private float boost_speed = 25f;


    [SerializeField] private Transform pick_point;
    
    [SerializeField] public Transform tower_point;

    [SerializeField] private Collider coll;

    [SerializeField] private GameObject reciver;
    [SerializeField] private string funcName;


    private Vector3 init_pos;

    private Transform _trans;

    private bool boost;




	void Start () {
        init_pos = transform.position;
        _trans = transform;
	}
	

	void FixedUpdate () {

        float v = 1f;

        if(!boost){
            // Inside FixedUpdate, deltaTime is the fixed step. For example, 1 * 2 * 0.02 moves
            // 0.04 per step.
            v = init_speed * Back_Manager.speed * Time.deltaTime;
        }else{
            v = boost_speed * Time.deltaTime;
        }

        switch(pos){
            case Pos._x : _trans.Translate(v, 0, 0, Space.Self); break;
            case Pos._y : _trans.Translate(0, v, 0, Space.Self); break;
            case Pos._z : _trans.Translate(0, 0, v, Space.Self); break;
        }
	}


    private void OnTriggerEnter(Collider col){

        if(col.gameObject.layer == 11){
            Change();

            if(reciver != null)
                reciver.SendMessage(funcName);

        }

    }





    /// <summary>
    /// The first OnEnable runs before Start has cached _trans, so the reset applies only when the
    /// object is re-enabled.
    /// </summary>
    private void OnEnable(){
        if (_trans) Reset();
    }


    private void OnDisable(){

    }








    public void Boost(){
        coll.enabled = false;
        boost = true;
    }

    public void Reset(){
        _trans.position = init_pos;
        coll.enabled = true;
        boost = false;
    }


    public void Change(){
        _trans.position = pick_point.position;
    }
}
