/*
 * Runs a one-element tutorial. Start blocks dragging and the collider, and the coroutine slows the
 * element over two seconds while a full-screen fade darkens. It then plays a hint animation,
 * allows dragging after another second, and hides the hint seven seconds later. Select_Func hides
 * the hint early once dragging is allowed. Called_Func ends the tutorial half a second later,
 * hiding the fade and clearing _Settings.is_tutor.
 */
using System.Collections;
using UnityEngine;

public class Elem_Tutorial : MonoBehaviour {

	public Element el;
	public Animation anim;

	private SpriteRenderer sp_fade;

	void Start () {

		sp_fade = GameObject.Find ("fade_tutor").GetComponent<SpriteRenderer> ();
		sp_fade.enabled = true;
		sp_fade.color = new Color (0f, 0f, 0f, 0f);

		el.can_drag = false;
		el.GetComponent<Collider> ().enabled = false;

		StartCoroutine (Start_Tutor ());
	}

	IEnumerator Start_Tutor()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", 2, "to", 0, "time", 2f, "onupdate", "Slow", "easetype", iTween.EaseType.linear));
		yield return new WaitForSeconds (1.7f);
		anim.Play ();

		yield return new WaitForSeconds (1f);

		el.can_drag = true;
		el.GetComponent<Collider> ().enabled = true;
		yield return new WaitForSeconds (7f);

		anim.Stop ();
		anim.gameObject.SetActive (false);
	}

	/// <summary>
	/// iTween feeds var from 2 down to 0. Alpha is (1 - var) * 0.5, so var 1 gives 0, var 0.5 gives
	/// 0.25, and var 0 gives the final 0.5.
	/// </summary>
	void Slow (float var)
	{
		el.Change_Speed (var);

		float o = 1f - var;
		sp_fade.color = new Color (0f, 0f, 0f, o * 0.5f);
	}

	void Called_Func()
	{
		StartCoroutine (Start_Game ());
	}

	void Select_Func()
	{
		if (el.can_drag) {
			anim.Stop ();
			anim.gameObject.SetActive (false);
		}
	}

	IEnumerator Start_Game()
	{
		yield return new WaitForSeconds (0.5f);

		sp_fade.enabled = false;
		_Settings.is_tutor = false;
	}

}
