/*
 * Spins this object every physics step by _x, _y and _z degrees around its own local axes.
 */
using UnityEngine;

public class Free_Rotate : MonoBehaviour 
{
    [SerializeField]
    public float _x;
    [SerializeField]
    public float _y;
    [SerializeField]
    public float _z;

	void Start () 
    {
	}
	
	void FixedUpdate () 
    {
        transform.Rotate(_x, _y, _z, Space.Self);
	}
}
