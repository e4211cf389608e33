/*
 * Pulses a material's _AmbientPower and the object's uniform scale with the audio amplitude chosen
 * by mode, only while some camera sees the renderer. Start caches the renderer's own material
 * instance and disables the script. OnBecameVisible and OnBecameInvisible then switch it on and
 * off, so FixedUpdate does no work off screen.
 */
using UnityEngine;

public class lighter : MonoBehaviour
{
	[SerializeField]
	private float coeff_color = 1;
	[SerializeField]
	private float coeff_scale = 1;
	[SerializeField]
	private float max = 100;
	[SerializeField]
	private float min_scale = 0.5f;
	[SerializeField]
	private float min;
	[SerializeField]
	private Mode mode;
	[SerializeField]
	private Color enabled_color;
	[SerializeField]
	private Color disabled_color;
	[SerializeField]
	private float to_scale;
	
	private Material _mat;
	private float from_scale;
	
	// Use this for initialization
	private void Start ()
	{
		_mat = GetComponent<Renderer>().material;
		from_scale = transform.localScale.x;
		OnBecameInvisible();
	}
	
	private void OnBecameVisible()
	{
		enabled = true;
	}
	
	private void OnBecameInvisible()
	{
		enabled = false;
	}
	
	private void FixedUpdate()
	{
		float amp = 0;
		
		switch ( mode )
		{
			case Mode.B: amp = _Vis_Manager_Controller.Get_Bass_Value(); break;
			case Mode.H: amp = _Vis_Manager_Controller.Get_High_Value(); break;
			case Mode.M: amp = _Vis_Manager_Controller.Get_Mid_Value();  break;
			case Mode.V: amp = Music_Effect.packagedData;                break;
		}
		
		_mat.SetFloat( "_AmbientPower", amp * coeff_color );
		
		// Example: min_scale 0.5, amp 2 and coeff_scale 1 give a scale of 2.5 on all three axes.
		transform.localScale = Vector3.one * ( min_scale + amp * coeff_scale );
	}
}
