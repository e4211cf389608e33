/*
 * Any layer 10 element that enters is removed. Grey and bomb elements blow up, and any other color
 * dies and ends the game.
 */
using UnityEngine;

public class matcher_laser_collider : MonoBehaviour
{
	private Game_Manager g_manager;
	
	private void Start()
	{
		g_manager = GameObject.Find( "_Game_Manager" ).GetComponent<Game_Manager>();
	}

	private void OnTriggerEnter( Collider col )
	{
		if ( col.gameObject.layer == 10 )
		{
			Element el = col.GetComponentInParent<Element>();
			if ( el._color == Color_Type.grey || el._color == Color_Type.bomb )
			{
				el.Blow();
			}
			else
			{
				el.Death();
				g_manager._Game_OVER();
			}
			el.Destruct();
		}
	}
}
