/*
 * On Blow, enables a sphere trigger and plays the sibling aura animation. iTween grows the radius
 * from 0 to 12 over 0.3 seconds, and the radius is then set back to 0. Each layer 10 element it
 * touches adds its destroy_score to the score and is blown up and removed.
 */
using UnityEngine;
using DG.Tweening;

public class bomb_collider : MonoBehaviour
{
	public SphereCollider col;
	private Game_Manager g_manager;
	
	private void Start()
	{
		g_manager = GameObject.Find( "_Game_Manager" ).GetComponent<Game_Manager>();
	}

	public void Blow()
	{
		col.enabled = true;
		transform.parent.FindChild( "aura" ).GetComponent<Animation>().Play();
		iTween.ValueTo( gameObject, iTween.Hash(
			 "from", 0f,
			 "to",  12f,
			 "time", .3f,
			 "onupdate", "update_tween",
			 "oncomplete", "complete_tween" ));
		
		g_manager.eff_manager.Twirl_Blow_Effect( transform.position );
	}
	
	private void update_tween( float var )
	{
		col.radius = var;
	}
	
	private void complete_tween()
	{
		col.radius = 0;
	}

	private void OnTriggerEnter( Collider col )
	{
		if ( col.gameObject.layer == 10 )
		{
			Element el = col.GetComponentInParent<Element>();
			g_manager.Update_SCORE( el.destroy_score, false );
			el.Blow();
			el.Destruct();
		}
	}
}
