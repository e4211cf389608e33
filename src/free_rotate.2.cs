/*
 * Each physics step rotates this object by speed times the step time, scaled per axis by the
 * integers x, y and z.
 */
using UnityEngine;

public class free_rotate : MonoBehaviour
{
	[SerializeField]
	private float speed;
	[SerializeField]
	private int x;
	[SerializeField]
	private int y;
	[SerializeField]
	private int z;
	
	private Transform tr;
	
	// Use this for initialization
	private void Start ()
	{
		tr = transform;
	}

	private void FixedUpdate ()
	{
		float sp = speed * Time.deltaTime;
		tr.Rotate( x * sp, y * sp, z * sp );	
	}
}
