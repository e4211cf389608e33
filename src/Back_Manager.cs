/*
 * Controls the background scenery. It shows one of the backs objects at a time and holds a static
 * speed and move flag for other code to read. Reset raises on_reset to its subscribers. Pause and
 * Resume keep the speed in last_speed, and Boost moves a tower to the leading looper and boosts
 * both loopers.
 */
using UnityEngine;

public class Back_Manager : MonoBehaviour {

	public delegate void On_Reset_Event();
	public static On_Reset_Event on_reset;

	public Animation Camera_Anim;
	public Animation Camera_fade_Anim;

	[SerializeField] private Camera _camera;
	[SerializeField] private Transform border;
	[SerializeField] private Transform[] backs;
	private Transform current_back;
	public static float speed;	//current speed
	private float last_speed;	//for save speed after pausing
	private float init_speed = 1.0f;	//start speed speed
	public static bool move;		//is background moving enabled
	private int current_index;

	void Start () {

	}

	public void Set_Back_Random(int exclude_index)
	{
		// Hides the excluded background and redraws random indices until one differs;
		// current_index records the pick for Boost.
		backs [exclude_index].gameObject.SetActive (false);
		int r = Random.Range (0, backs.Length);
		while (r == exclude_index) {
			r = Random.Range (0, backs.Length);
		}
		current_index = r;
		backs [r].gameObject.SetActive (true);

	}
	public void Set_Back(int index)
	{
		for (int c = 0; c < backs.Length; c++) {
			backs [c].gameObject.SetActive (false);
		}
		backs [index].gameObject.SetActive (true);
	}

	//boost speed when player fail
	public void Boost()
	{
		// Relies on each background having Looper components on children 0 and 1 and the tower as
		// child 2.
		Looper loop1 = backs [current_index].GetChild (0).GetComponent<Looper> ();
		Looper loop2 = backs [current_index].GetChild (1).GetComponent<Looper> ();
		Transform tower = backs [current_index].GetChild (2);

		// The tower goes to the tower_point of whichever looper lies further along z.
		if (loop1.transform.position.z > loop2.transform.position.z) {
			tower.transform.position = loop1.tower_point.position;
		} else {
			tower.transform.position = loop2.tower_point.position;
		}
		tower.gameObject.SetActive (true);

		loop1.Boost ();
		loop2.Boost ();

	}


	//reset speed when game is beginning
	public void Reset()
	{
		// Setting last_speed as well means a Resume right after Reset restores the start speed
		// rather than an older value.
		last_speed = init_speed;
		speed = init_speed;
		if (on_reset != null) {
			on_reset ();
		}
	}

	//if game is paused
	public void Pause()
	{
		last_speed = speed;
		speed = 0;
	}
	//if game is resumed
	public void Resume()
	{
		speed = last_speed;
	}

}
