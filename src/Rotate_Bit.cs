/*
 * Flips each child of this object 180 degrees around local Y with a DOTween animation when the
 * bass value times ten exceeds rotate_min. It then waits 0.3 seconds before it can fire again.
 * Each child's sign in _dir reverses after every flip, so children swing back and forth.
 */
using UnityEngine;
using DG.Tweening;

public class Rotate_Bit : MonoBehaviour
{
	[SerializeField]
	private float rotate_min;
	private Transform trans;
	private Transform[] child_s;
	private bool ready;
	private bool dir;
	/// <summary>
	/// Needs at least as many entries as there are children, because it is indexed by child
	/// position.
	/// </summary>
	[SerializeField]
	private int[] _dir;
	
	private float[] local_eular_y;
	
	// Use this for initialization
	private void Start ()
	{
		trans = transform;
		local_eular_y = new float[trans.childCount];
		child_s = new Transform[trans.childCount];
		for ( int i = 0; i < trans.childCount; i++ )
		{
			child_s[i] = trans.GetChild( i );
			local_eular_y[i] = child_s[i].localEulerAngles.y;
		}
	}
	
	private float t;
	
	// Update is called once per frame
	private void Update ()
	{
		float amp = _Vis_Manager_Controller.Get_Bass_Value() * 10;
		if ( ready && amp > rotate_min )
		{
			for ( int i = 0; i < trans.childCount; i++ )
			{
				// Snapping to the stored target first makes a flip that interrupts an unfinished
				// tween start from the last intended angle.
				child_s[i].localEulerAngles = new Vector3( 0, local_eular_y[i], 0 );
				float ang = 180 * _dir[i];
				child_s[i].DOLocalRotate( new Vector3( child_s[i].localEulerAngles.x, child_s[i].localEulerAngles.y + ang, child_s[i].localEulerAngles.z ), 
					0.8f, RotateMode.Fast ).SetEase( Ease.OutExpo );
				local_eular_y[i] = child_s[i].localEulerAngles.y + ang;
				_dir[i] *= -1;
			}
			
			t = 0;
			ready = false;
		}
		t += Time.deltaTime;
		if ( t > 0.3f )
		{
			ready = true;
		}
	}
}
