/*
 * A wall trigger that reacts to layer 10 objects while Modes_settings.barriers_ready is set. Bomb
 * and grey elements are blown up and removed. Any other element dies, the wall closes and the game
 * ends. Open and Close toggle the two Pos_by_Music sides and play the wall animations.
 */
using UnityEngine;

public class barrier : MonoBehaviour
{
	private Game_Manager gm;
	public Animation anim;
	public Animation blow_anim;
	public Pos_by_Music pos_left;
	public Pos_by_Music pos_right;
	public ParticleSystem ps_spark;
	public ParticleSystem ps_area1;
	
	private void Start ()
	{
		gm = GameObject.Find( "_Game_Manager" ).GetComponent<Game_Manager>();
	}
	
	private void OnTriggerEnter( Collider col )
	{
		if ( Modes_settings.barriers_ready && col.gameObject.layer == 10 )
		{
			Element el = col.GetComponentInParent<Element>();
			if ( el._color == Color_Type.bomb || el._color == Color_Type.grey )
			{
				el.Blow();
				el.Destruct();
			}
			else
			{
				el.Death();
				el.Destruct();
				Close();
				gm._Game_OVER();
			}
		}
	}
	
	public void Close()
	{
		pos_left.enabled = pos_right.enabled = false;
		anim.Play( "wall_end" );
	}
	
	public void Blow()
	{
		blow_anim.transform.position = transform.position;
		Audio_Manager._Play( 7, 0.4f );
		blow_anim.Play();
	}
	
	public void Open()
	{
		pos_left.enabled = pos_right.enabled = true;
		anim.Play( "wall_start" );
		// The sides stay disabled while the opening animation plays, and Enable_Vis turns them
		// back on 0.5 seconds later.
		pos_left.enabled = false;
		pos_right.enabled = false;
		Invoke( "Enable_Vis", .5f );
	}
	
	private void Enable_Vis()
	{
		// Each side is passed its current local position before it is re-enabled.
		pos_left.Reposit( pos_left.transform.localPosition );
		pos_right.Reposit( pos_right.transform.localPosition );
		pos_left.enabled = true;
		pos_right.enabled = true;
	}
}
