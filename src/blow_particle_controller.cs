/*
 * Tints both particle systems with the given color, keeping each one's alpha. It then plays the
 * parent with its children and destroys this object two seconds later.
 */
using UnityEngine;
using DG.Tweening;

public class blow_particle_controller : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem ps_parent;
	[SerializeField]
	private ParticleSystem ps_child;
	
	public void Init( Color c )
	{
		ps_parent.startColor = new Color( c.r, c.g, c.b, ps_parent.startColor.a );
		ps_child.startColor = new Color( c.r, c.g, c.b, ps_child.startColor.a );
		blow();
	}
	
	private void blow()
	{
		ps_parent.Play( true );
		Destroy( gameObject, 2 );
	}
}
