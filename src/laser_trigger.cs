/*
 * Any layer 10 collider that enters is treated as part of an Element. Its destroy_score is added
 * to the score, then it is blown up and removed.
 */
using UnityEngine;
using DG.Tweening;

public class laser_trigger : MonoBehaviour
{
	private Game_Manager g_manager;
	public GameObject text_prefab;
	
	private void Start()
	{
		g_manager = GameObject.Find( "_Game_Manager" ).GetComponent<Game_Manager>();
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
