/*
 * Holds references to ads, mode state and objects, and exposes Purchase and Restore methods with
 * empty bodies.
 */
using UnityEngine;

using UnityEngine.UI;

public class In_App : MonoBehaviour {

	[SerializeField] private AdMOB admob;
	private Mode_State_Manager mode_state;

	private Animation restore_anim;

	[SerializeField] private GameObject[] to_disable;

	public void Purchase()
	{

	}


	public void Restore()
	{
	
	}

}
