/*
 * A portal linked to target_teleport. While it is active and ready and the game is in teleport
 * mode, the aura's Z scale follows Music_Effect.packagedData. When an element on layer 10 with
 * affect_by_teleport enters, pass shrinks it, moves it to the target's position and scales it back
 * up. During the jump, both portals and the element's collider are disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class teleport : MonoBehaviour
{
	public bool _active;
	public bool ready;
	public teleport target_teleport;
	public Animation anim;
	public Transform inner_tr;
	public Transform outer_tr;
	public Transform aura_tr;
	public bool is_blue;
	public bool is_orange;
	
	private Vector3 aura_init_scale;
	
	// Use this for initialization
	private void Start ()
	{
		_active = true;
		ready = true;
		aura_init_scale = aura_tr.localScale;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if ( _active && Game_Manager._mode == Mode_Type.teleport && ready )
		{
			// Example: packagedData 250 with coeff 2 gives a Z scale of 0.1 + 0.5 × 2 = 1.1.
			aura_tr.transform.localScale = new Vector3 ( aura_init_scale.x, 
														 aura_init_scale.y, 
														 0.1f + Music_Effect.packagedData /500 * Music_Effect.coeff);
		}
	}
	
	private void OnTriggerEnter( Collider col )
	{
		if ( _active && col.gameObject.layer == 10 && col.GetComponentInParent<Element>().affect_by_teleport )
		{
			StartCoroutine( pass( col.transform.parent.gameObject ) );
		}
	}
	
	private IEnumerator pass( GameObject go )
	{
		iTween.ScaleTo( go, iTween.Hash( 
			"scale", new Vector3( .1f, .1f, 0 ),
			"time", 0.3f,
			"easetype", iTween.EaseType.easeInOutBack ) );
		Collider col = go.GetComponent<Collider>();
		col.enabled = false;
		ready = false;
		target_teleport.ready = false;
		// Clearing the flag keeps the target portal from sending the element straight back when it
		// arrives.
		col.GetComponent<Element>().affect_by_teleport = false;
		anim.Play( "teleport_in" );
		yield return new WaitForSeconds( .2f );
		// The element may be destroyed during the wait, so it is checked before it is moved and
		// before its collider is re-enabled.
		if ( go != null )
		{
			go.transform.position = target_teleport.transform.position;
			iTween.ScaleTo( go, iTween.Hash( 
				"scale", new Vector3( 1, 1, 1 ),
				"time", 0.3f,
				"easetype", iTween.EaseType.easeInOutBack ) );
		}
		target_teleport.anim.Play( "teleport_out" );
		yield return new WaitForSeconds( .35f );
		ready = true;
		target_teleport.ready = true;
		if ( go != null )
		{
			col.enabled = true;
		}
	}

	public void blow()
	{
		iTween.ScaleTo( gameObject, iTween.Hash( 
			"scale", new Vector3( 0, 0, 0 ),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeInOutBack ) );
	}
}
