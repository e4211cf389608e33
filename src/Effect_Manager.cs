/*
 * Plays visual effects on request from other code: gradient and aura fades through DOTween, a
 * twirl image effect driven by iTween, a selection particle and combo text. Awake copies the
 * particle prefabs into static fields, so other code can reach them without a reference. It also
 * stores the gradients' starting colors in c1 and c2, which the fades use as their full-opacity
 * targets.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;

public class Effect_Manager : MonoBehaviour {

	public UnityStandardAssets.ImageEffects.Twirl twirl;
	public SpriteRenderer fade;
	public SpriteRenderer gradient_up;
	public SpriteRenderer gradient_down;
	public ParticleSystem p_system;
	public GameObject Text_Combo;

	public GameObject Elem_Blow_Particle;
	public GameObject Elem_Death_Particle;

	public static GameObject elem_blow_part;
	public static GameObject elem_death_part;

	public ParticleSystem selection_particle;
	public GameObject aura;
	public Material mat_aura;
	public Color aura_color;

	private Color c1;
	private Color c2;

	void Awake () {
		elem_blow_part = Elem_Blow_Particle;
		elem_death_part = Elem_Death_Particle;

		// Captured before any fade runs, so later fades can return to the scene's original colors
		// and alpha.
		c1 = gradient_up.color;
		c2 = gradient_down.color;
		selection_particle.GetComponent<Renderer> ().sortingLayerName = "menu";
	}


	public void Gradient_Fade(bool up)
	{
		// When up is true, the top gradient fades to transparent while the bottom returns to its
		// original alpha over 0.4 s; false does the reverse.
		if (up) {
			gradient_up.DOColor (new Color (c1.r, c1.g, c1.b, 0), 0.4f);
			gradient_down.DOColor (new Color (c2.r, c2.g, c2.b, c2.a), 0.4f);
		} else {
			gradient_up.DOColor (new Color (c1.r, c1.g, c1.b, c1.a), 0.4f);
			gradient_down.DOColor (new Color (c2.r, c2.g, c2.b, 0), 0.4f);

		}
	}
	/// <summary>
	/// Fades both gradients together in 0.2 s, to transparent or back to their stored alpha.
	/// </summary>
	public void Gradient_Fade_Double(bool visible)
	{
		if (!visible) {
			gradient_up.DOColor (new Color (c1.r, c1.g, c1.b, 0), 0.2f);
			gradient_down.DOColor (new Color (c2.r, c2.g, c2.b, 0), 0.2f);
		} else {
			gradient_up.DOColor (new Color (c1.r, c1.g, c1.b, c1.a), 0.2f);
			gradient_down.DOColor (new Color (c2.r, c2.g, c2.b, c2.a), 0.2f);
		}
	}

	public void Aura_Start()
	{
		aura.SetActive (true);
		// Tweens the material's "_TintColor" to alpha 0.6 over 0.5 s; Aura_Stop drops it to 0 with
		// a zero duration, so the next start fades in from clear.
		mat_aura.DOColor (new Color (aura_color.r, aura_color.g, aura_color.b, 0.6f), "_TintColor", 0.5f);
	}
	public void Aura_Stop()
	{
		aura.SetActive (false);
		mat_aura.DOColor (new Color (aura_color.r, aura_color.g, aura_color.b, 0f), "_TintColor", 0f);
	}

	public void ReSet_Selection_Particle(Vector3 v, Color c, bool p)
	{
		selection_particle.transform.position = v;
		selection_particle.startColor = c;
		// With p false the particle is only moved and recolored, not started.
		if (p) {
			selection_particle.Play ();
		}

	}


	public void Twirl_Blow_Effect(Vector3 world_pos)
	{
		twirl.enabled = true;

		twirl.angle = 180;
		twirl.radius = Vector2.zero;
		// WorldToViewportPoint gives a 0-to-1 screen position, which the twirl uses as its center.
		twirl.center = (Vector2)Camera.main.WorldToViewportPoint (world_pos);

		// Over 0.5 s, iTween calls twirl_update and twirl_complete by name, so renaming those
		// methods breaks the effect.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0f, "to", 1f, "time", 0.5f, "onupdate", "twirl_update", "easetype", iTween.EaseType.easeOutQuart, "oncomplete", "twirl_complete")); 
	}
	void twirl_update(float _var)
	{
		// Example: _var 0.5 gives a radius of 0.25 and an angle of 90; at 1 the angle is 0 and the
		// radius 0.5.
		twirl.radius = new Vector2 (_var * 0.5f, _var * 0.5f);
		twirl.angle = (1.0f - _var) * 180;
	}
	void twirl_complete(string str)
	{
		twirl.enabled = false;
	}

	public void Create_Combo_Text(Vector3 v, Element el, int combo_mode)
	{
		GameObject t = Instantiate (Text_Combo);
		t.transform.position = v;
		// Only combo modes 2 and 3 set the text; any other value leaves the prefab's text as it
		// is.
		if (combo_mode == 2) {
			t.GetComponent<Text_Combo> ().Set_Text ("2X");
		}
		if (combo_mode == 3) {
			t.GetComponent<Text_Combo> ().Set_Text ("3X");
		}
	}
}
