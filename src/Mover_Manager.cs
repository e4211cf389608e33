/*
 * Spawns movers in bursts driven by audio amplitude. FixedUpdate waits delay_globall seconds, then
 * for duration seconds reads the amplitude chosen by mode on each step and may spawn a mover from
 * mover_pref. After that window both timers reset and the wait starts over.
 */
using UnityEngine;

public class Mover_Manager : MonoBehaviour
{
	[SerializeField]
	private float coeff = 0.003f;
	[SerializeField]
	private float max = 100;
	[SerializeField]
	private float delay_step = 1f;
	[SerializeField]
	private float delay_globall = 10f;
	[SerializeField]
	private float duration = 10;
	[SerializeField]
	private float speed;
	[SerializeField]
	private Mode mode;
	[SerializeField]
	private float min;
	[SerializeField]
	private float world_y;
	[SerializeField]
	private GameObject mover_pref;
	
	private float timer_step;
	private float timer_global;
	private float timer_duration;
	
	private void FixedUpdate()
	{
		// While timer_global is at or below delay_globall the method returns early, so no
		// amplitude is read and timer_step does not advance.
		timer_global += Time.deltaTime;
		if ( timer_global > delay_globall )
		{
			timer_duration += Time.deltaTime;
			if ( timer_duration > duration )
			{
				// The reset happens before the spawn check, so this same step can still spawn a
				// mover.
				timer_global = 0;
				timer_duration = 0;
			}
		}
		else return;
		
		// If mode matches none of the four cases, amp stays 0 and the spawn check fails unless min
		// is negative.
		float amp = 0;
		
		switch ( mode )
		{
			case Mode.B: amp = _Vis_Manager_Controller.Get_Bass_Value(); break;
			case Mode.H: amp = _Vis_Manager_Controller.Get_High_Value(); break;
			case Mode.M: amp = _Vis_Manager_Controller.Get_Mid_Value();  break;
			case Mode.V: amp = Music_Effect.packagedData;                break;
		}
		
		timer_step += Time.deltaTime;
		// Once delay_step has passed and amp * coeff is above min, the step timer restarts and a
		// mover spawns at world_y with speed, removed after duration seconds.
		if ( timer_step > delay_step && amp * coeff > min )
		{
			timer_step = 0;
			GameObject mover = Instantiate(mover_pref, new Vector3(transform.position.x, world_y, transform.position.z), Quaternion.identity);
			mover.GetComponent<Mover>().Set_speed(speed);
			Destroy(mover, duration);
		}
	}
}
