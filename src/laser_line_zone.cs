/*
 * When a layer 10 object enters, tweens the Left and Right transforms outward to local x of -5.5
 * and 5.5 over half a second. After another half second, it moves them back to -4.2 and 4.2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class laser_line_zone : MonoBehaviour {
	
	[SerializeField] private Transform Left;
	[SerializeField] private Transform Right;
	[SerializeField] private Animation laser_anim;

	private void Start () {
		
	}
	
	private void OnTriggerEnter ( Collider col )
	{
		if ( col.gameObject.layer != 10 )
		{
			return;
		}
		
		iTween.MoveTo( Left.gameObject, iTween.Hash(
			"x", -5.5f,
			"islocal", true,
			"time", .5f ) );
		iTween.MoveTo( Right.gameObject, iTween.Hash(
			"x", 5.5f,
			"islocal", true,
			"time", .5f ) );
		
		StartCoroutine ( GoBack() );
	}
	
	private System.Collections.IEnumerator GoBack()
	{
		yield return new WaitForSeconds ( .5f );
		
		// While the laser animation is running, the sides are left in their open position.
		if ( laser_anim.isPlaying )
		{
			yield break;
		}
		
		iTween.MoveTo( Left.gameObject, iTween.Hash(
			"x", -4.2f,
			"islocal", true,
			"time", .5f ) );
		iTween.MoveTo( Right.gameObject, iTween.Hash(
			"x", 4.2f,
			"islocal", true,
			"time", .5f ) );
	}
}
