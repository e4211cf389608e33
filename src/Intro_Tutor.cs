/*
 * Guides a first-time player through the play menu. Start records each element's scale. GetReady
 * then marks the tutorial active, one second in, if the "intro_tutor" PlayerPrefs key is missing.
 * Step_1 to Step_4 are public and are driven from outside in that order. Each returns at once
 * unless the tutorial is active. The steps hide menu elements by zeroing their scale and pulse
 * borders with DOTween yoyo loops. Later steps kill those tweens and bring elements back to the
 * scales saved in init_scales.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Intro_Tutor : MonoBehaviour {

	[SerializeField] Transform[] play_menu_elems;
	[SerializeField] RawImage selector;
	[SerializeField] Image border, music_border;
	[SerializeField] Text classic_text;

	bool in_tutor;

	/// <summary>
	/// Holds each element's starting localScale. The steps restore scales from it.
	/// </summary>
	Vector3[] init_scales;

	void Start()
	{
		init_scales = new Vector3[play_menu_elems.Length];
		for (int i = 0; i < play_menu_elems.Length; i++) {
			init_scales[i] = play_menu_elems[i].localScale;
		}

		StartCoroutine (GetReady ());
	}

	IEnumerator GetReady()
	{
		// Until this wait ends, in_tutor is false, so any Step call in the first second does
		// nothing.
		yield return new WaitForSeconds (1f);

		if (PlayerPrefs.HasKey ("intro_tutor") == false) {
			
			// The key is written as soon as the tutorial starts, so it shows on only one launch
			// even if the player never finishes it.
			PlayerPrefs.SetInt ("intro_tutor", 1);
			in_tutor = true;
		}
	}

	void Update () {

	}

	public void Step_1()
	{
		if (!in_tutor) {
			return;
		}

		// Every element except index 1 is hidden, so play_menu_elems needs at least seven entries.
		play_menu_elems[0].localScale = Vector3.zero;
		play_menu_elems[2].localScale = Vector3.zero;
		play_menu_elems[3].localScale = Vector3.zero;
		play_menu_elems[4].localScale = Vector3.zero;
		play_menu_elems[5].localScale = Vector3.zero;
		play_menu_elems[6].localScale = Vector3.zero;

		border.enabled = true;
		// 50 yoyo loops of 0.7 s keep the border pulsing for about 35 s unless Step_2 kills it
		// first.
		border.DOColor (Color.black, 0.7f).SetLoops (50, LoopType.Yoyo);
	}

	public void Step_2()
	{
		if (!in_tutor) {
			return;
		}

		border.enabled = false;
		border.color = Color.white;
		// Killing the tween leaves the white set just above in place, so the pulse does not
		// resume.
		border.DOKill ();

		selector.enabled = true;
		selector.DOColor (Color.black, 0.5f).SetLoops (50, LoopType.Yoyo); // Classic
		classic_text.DOColor (Color.black, 0.5f).SetLoops (50, LoopType.Yoyo); // Classic
	}

	public void Step_3()
	{
		if (!in_tutor) {
			return;
		}

		selector.enabled = true;
		selector.color = Color.white;
		selector.DOKill ();
		classic_text.color = Color.white;
		classic_text.DOKill ();

		music_border.DOColor (Color.black, 0.5f).SetLoops (50, LoopType.Yoyo);

		// After a 0.5 s delay, element 1 shrinks away while element 2 grows back. Element 6 is
		// restored at once.
		play_menu_elems [1].DOScale (Vector3.zero, 0.3f).SetDelay (0.5f).SetEase(Ease.OutBack);
		play_menu_elems [2].DOScale (init_scales[2], 0.3f).SetDelay (0.5f).SetEase(Ease.OutBack);
		play_menu_elems[6].localScale = init_scales [6];
	}

	public void Step_4()
	{
		
		if (!in_tutor) {
			return;
		}

		// The music border is left yellow rather than white once its pulse stops.
		music_border.color = Color.yellow;
		music_border.DOKill ();

		play_menu_elems [1].DOScale (init_scales[1], 0.3f).SetDelay (0.2f).SetEase(Ease.OutBack);
		play_menu_elems [3].DOScale (init_scales[3], 0.3f).SetDelay (0.35f).SetEase(Ease.OutBack);
		play_menu_elems [4].DOScale (init_scales[4], 0.3f).SetDelay (0.5f).SetEase(Ease.OutBack);
		play_menu_elems [5].DOScale (init_scales[5], 0.3f).SetDelay (0.7f).SetEase(Ease.OutBack);
		// After this, every element from 0 to 6 is back at its saved scale: 2 and 6 were restored
		// in Step_3, and 1, 3, 4 and 5 are tweening here.
		play_menu_elems[0].localScale = init_scales [0];
	}

}
