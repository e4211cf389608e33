/*
 * Tints every particle system in ps_s with the given color, keeping its alpha, plays them all and
 * destroys this object after five seconds.
 */
using UnityEngine;

public class death_particle_controller : MonoBehaviour {

	[SerializeField]
	private ParticleSystem[] ps_s;
	
	public void Init ( Color c )
	{
		for ( int i = 0; i < ps_s.Length; i++ )
		{
			ps_s[i].startColor = new Color( c.r, c.g, c.b, ps_s[i].startColor.a );
		}
		blow();
	}
	
	private void blow()
	{
		for ( int i = 0; i < ps_s.Length; i++ )
		{
			ps_s[i].Play( true );
		}
		Destroy( gameObject, 5 );
	}
}
