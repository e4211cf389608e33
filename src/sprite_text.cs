/*
 * Draws an integer as a row of digit sprites under container. Update_Text is a coroutine and must
 * be run with StartCoroutine. It destroys the old digits, waits briefly, and spawns one prefab per
 * character 2 units apart, tinted from _color. It can then center the row and shrink the object by
 * digit count, relative to the x scale read in Awake.
 */
using UnityEngine;
using System.Collections;

public class sprite_text : MonoBehaviour {

	public Transform container;
	public bool centering, transparent, _scale;
	public Vector3 _color;

	public Sprite[] numbers;
	public GameObject pref;

	private float init_scale;

	void Awake () {
		init_scale = transform.localScale.x;
	}

	public IEnumerator Update_Text (int _number) {

		foreach (Transform child in container) {
			Destroy (child.gameObject);
		}

		// Destroy takes effect only at the end of the frame. Without this wait, the old children
		// would still sit in container and skew GetChild(0) and max_x below.
		yield return new WaitForSeconds (0.05f);

		container.localPosition = new Vector3 (0f, 0f, 0f);
		transform.localScale = new Vector3 (1f, 1f, 1f);

		// A negative number yields a '-' character, which Set_Number draws as numbers[0].
		char[] chars = _number.ToString ().ToCharArray ();
		float distance = 0f;

		for (int i=0; i<chars.Length; i++) {
			go = Instantiate (pref, Vector3.zero, Quaternion.identity);
			go.transform.parent = container;
			go.transform.localPosition = Vector3.zero;
			go.transform.Translate (distance, 0f, 0f, Space.Self);
			go.GetComponent<SpriteRenderer> ().sprite = Set_Number(chars[i]);
			if (transparent) {
				go.GetComponent<SpriteRenderer> ().color = new Color (_color.x, _color.y, _color.z, 0.25f);
			} else {
				go.GetComponent<SpriteRenderer> ().color = new Color (_color.x, _color.y, _color.z, 1f);
			}
			distance += 2f;
		}

		float max_x = -10000f;
		float first_x = container.GetChild (0).localPosition.x;
		foreach (Transform child in container) {
			if (child.localPosition.x > max_x) {
				max_x = child.localPosition.x;	
			}
		}
		container.localPosition = new Vector3 (0f, 0f, 0f);
		// For three digits at x 0, 2 and 4, max_x is 4 and first_x is 0, so delta is 2. Centering
		// shifts the row to -2, 0 and 2.
		float delta = (max_x - first_x) / 2f;
		if (centering) {
			container.localPosition = new Vector3 (-delta, 0f, 0f);
		}

		if (_scale) {
			// Longer numbers shrink more: 1 digit subtracts 0.07 and 6 subtract 0.4. Seven or more
			// match no case, so the scale stays at the (1, 1, 1) set above.
			switch (chars.Length) {
			case 0:
				transform.localScale = new Vector3 (init_scale-0.07f, init_scale-0.07f, 1f);
				break;
			case 1:
				transform.localScale = new Vector3 (init_scale-0.07f, init_scale-0.07f, 1f);
				break;
			case 2:
				transform.localScale = new Vector3 (init_scale-0.15f, init_scale-0.15f, 1f);
				break;
			case 3:
				transform.localScale = new Vector3 (init_scale-0.25f, init_scale-0.25f, 1f);
				break;
			case 4:
				transform.localScale = new Vector3 (init_scale-0.32f, init_scale-0.32f, 1f);
				break;
			case 5:
				transform.localScale = new Vector3 (init_scale-0.37f, init_scale-0.37f, 1f);
				break;
			case 6:
				transform.localScale = new Vector3 (init_scale-0.4f, init_scale-0.4f, 1f);
				break;

			}
		}
		if (!_scale) {
			transform.localScale = new Vector3 (init_scale, init_scale, 1f);
		}
	}

	/// <summary>
	/// Maps '0' to '9' onto numbers[0] to numbers[9], so numbers needs ten sprites. Any other
	/// character gets numbers[0].
	/// </summary>
	Sprite Set_Number(char c)
	{
		switch(c)
		{
		case '0':
			return numbers[0];

		case '1':
			return numbers[1];

		case '2':
			return numbers[2];

		case '3':
			return numbers[3];

		case '4':
			return numbers[4];

		case '5':
			return numbers[5];

		case '6':
			return numbers[6];

		case '7':
			return numbers[7];

		case '8':
			return numbers[8];

		case '9':
			return numbers[9];

		default:
			return numbers[0];
		}
	}

	/// <summary>
	/// Reused by each loop pass in Update_Text and holds only the most recently spawned digit.
	/// </summary>
	GameObject go;

}
