/*
 * Launches an element upward at start and freezes or restores it on pause. Start picks a launch
 * from its x position, adds a random force and subscribes to the In_Game_Menu events, which
 * OnDisable removes. After 0.4 seconds, Start enables the element's collision collider unless it
 * was sliced. Pause stores the Rigidbody velocity and stops it with gravity off, and Resume
 * restores both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class throw_up : MonoBehaviour
{
	private Vector3 direction;
	
	private Transform trans;
	private Element el;
	
	private float min_angle_left = -2;
	private float max_angle_left = -7;
	private float min_angle_right = 2;
	private float max_angle_right = 7;
	
	private Vector3 old_velocity;
	
	// Use this for initialization
	private void Start ()
	{
		trans = transform;
		el = trans.GetComponent<Element>();
		if ( trans.position.x < 0 )
		{
			if ( trans.position.x > -1 )
			{
				max_angle_left = -3.5f;
			}
			Add_Force_Left();
		}
		// An object at exactly x 0 matches neither branch and gets no launch force.
		if ( trans.position.x > 0 )
		{
			// Within one unit right of center, the yaw range that Add_Force_Right uses narrows to
			// -2 to -3.5.
			if ( trans.position.x < 1 )
			{
				max_angle_left = -3.5f;
			}
			Add_Force_Right();
		}
		
		In_Game_Menu.OnPause += Pause;
		In_Game_Menu.OnResume += Resume;
		
		StartCoroutine( Activating() );
	}
	
	private void OnDisable()
	{
		In_Game_Menu.OnPause -= Pause;
		In_Game_Menu.OnResume -= Resume;
	}
	
	private IEnumerator Activating()
	{
		yield return new WaitForSeconds( .4f );
		if ( !el.sliced )
		{
			el.collision_collider.enabled = true;
		}
	}
	
	public void Pause()
	{
		// Sliced elements are skipped, so their motion is not frozen or restored here.
		if ( el.sliced )
		{
			return;
		}
		var rb = GetComponent<Rigidbody>();
		old_velocity = rb.velocity;
		rb.velocity = Vector2.zero;
		rb.useGravity = false;
	}
	
	public void Resume()
	{
		if ( el.sliced )
		{
			return;
		}
		var rb = GetComponent<Rigidbody>();
		rb.velocity = old_velocity;
		rb.useGravity = true;
	}
	
	public void Add_Force_Right()
	{
		// Random.Range with int arguments returns 1350 to 1899. Grey elements always get 1900.
		float rand = Random.Range( 1350, 1900 );
		if ( el._color == Color_Type.grey ) rand = 1900;
		// With the defaults, the yaw falls between -7 and -2 degrees.
		trans.eulerAngles = new Vector3( 90, Random.Range( min_angle_left, max_angle_left ), 0 );
		GetComponent<Rigidbody>().AddForce( trans.up * rand );
	}
	
	public void Add_Force_Left()
	{
		float rand = Random.Range( 1350, 1900 );
		if ( el._color == Color_Type.grey ) rand = 1900;
		trans.eulerAngles = new Vector3( 90, Random.Range( min_angle_right, max_angle_right ), 0 );
		GetComponent<Rigidbody>().AddForce( trans.up * rand );
	}
}
