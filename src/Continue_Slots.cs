/*
 * Runs a continue sequence with two free slots and then a rewarded video. Each Process call
 * advances state: the first two calls each hide a slot's first child, play its particles and
 * resume play through In_Game_Menu after a short blocker delay, and the third plays the video. A
 * finished video resets state to 0 and restores both slots.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Continue_Slots : MonoBehaviour {

	[SerializeField] private Transform slot1;
	[SerializeField] private Transform slot2;
	[SerializeField] private Transform video;

	[SerializeField] private ParticleSystem psys_1;
	[SerializeField] private ParticleSystem psys_2;

	[SerializeField] private Animation anim;
	[SerializeField] private RawImage blocker;

	private int state;

	[SerializeField] private In_Game_Menu in_menu;

	void Start () {
		
	}

	public void Process() {
	
		switch (state) {
		case 0:
			{
				slot1.GetChild (0).gameObject.SetActive (false);
				psys_1.Play ();

				StartCoroutine (Delay());

				state++;
			}
			break;
		case 1:
			{
				slot2.GetChild (0).gameObject.SetActive (false);
				psys_2.Play ();

				StartCoroutine (Delay());


				state++;
			}
			break;
		case 2:
			{
				Show ();
			}
			break;

		}

		if (state > 2) {
		
			state = 0;
		
		}

	}

	/// <summary>
	/// The coroutine runs to its first yield before Process increments state, so a Process call
	/// made during the 0.7-second wait already acts on the next slot.
	/// </summary>
	IEnumerator Delay()
	{
		
		blocker.enabled = true;

		yield return new WaitForSeconds (0.7f);

		blocker.enabled = false;


		in_menu._Continue ();

	}


	/// <summary>
	/// States 0 and 1 share one layout. In state 2 both slots shift right by 46.9 on x, and the
	/// video button appears.
	/// </summary>
	public void Set_State() {

		switch (state) {

		case 0:
			{
				slot1.localPosition = new Vector3(-8.6f, -2.7f, 0.0f);
				slot2.localPosition = new Vector3(29.7f, -0.4f, 0.0f);
				video.gameObject.SetActive (false);
			}
			break;
		case 1:
			{
				slot1.localPosition = new Vector3(-8.6f, -2.7f, 0.0f);
				slot2.localPosition = new Vector3(29.7f, -0.4f, 0.0f);

				video.gameObject.SetActive (false);
			}
			break;

		case 2:
			{
				slot1.localPosition = new Vector3(38.3f, -2.7f, 0.0f);
				slot2.localPosition = new Vector3(76.6f, -0.4f, 0.0f);

				video.gameObject.SetActive (true);
			}
			break;

		}

	}


	public void Show()
	{

		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = result => {

					switch (result)
					{
					case ShowResult.Finished:

						state = 0;

						Set_State ();

						slot1.GetChild (0).gameObject.SetActive (true);
						slot2.GetChild (0).gameObject.SetActive (true);

						anim.Play ("cont_anim_3");

						break;

					// A skipped or failed video, or one that is not ready, leaves state at 2, so
					// the next Process call offers the video again.
					case ShowResult.Skipped:
						break;

					case ShowResult.Failed:
						break;

					}
				}
			};

			Advertisement.Show("rewardedVideo", options);
		
		}

	
	}

}
