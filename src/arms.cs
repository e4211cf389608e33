/*
 * Makes the object "bump" in time with music. While the scaled value stays above min, every
 * ready_delay seconds it restarts a short animation. The animation snaps the rotation to zero and
 * flashes a light material, then fades the light and swings the object back to 90 degrees on x. It
 * runs only while visible.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;

public class arms : MonoBehaviour {

    private Transform trans;
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private float max = 100;
    [SerializeField]
    private float min;
    [SerializeField]
    private float coeff = 0.003f;
    [SerializeField]
    private Renderer light_rend;
    [SerializeField]
    private float ready_delay;

    /// <summary>
    /// Seconds accumulated while the input is above threshold.
    /// </summary>
    private float t;

    // Use this for initialization
    void Start () {
        trans = transform;

        if (GetComponent<MeshRenderer>() != null)
        {
            OnBecameInvisible();
        }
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
        float vis_value = 0;

        switch (mode)
        {
            case Mode.B:
                vis_value = _Vis_Manager_Controller.Get_Bass_Value();
                break;
            case Mode.H:
                vis_value = _Vis_Manager_Controller.Get_High_Value();
                break;
            case Mode.M:
                vis_value = _Vis_Manager_Controller.Get_Mid_Value();                
                break;
            case Mode.V:
                vis_value = Music_Effect.packagedData;
                break;
        }
        // Compares the scaled value, as Colorizer does; for example, 400 * 0.003 = 1.2.
        if (vis_value * coeff > min)
        {
            t += Time.deltaTime;
            if (t > ready_delay)
            {
                t = 0;
                // Cancels any running bump and its tweens first, so each new bump starts from the
                // current pose instead of stacking.
                StopCoroutine("Bump");
                trans.DOKill();
                // Accessing .material makes a per-renderer instance, so the flash affects only
                // this light.
                light_rend.material.DOKill();
                StartCoroutine("Bump");
            }
        }
    }
    private IEnumerator Bump()
    {
        trans.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        // Set instantly rather than tweened, so the flash peaks at once.
        light_rend.material.SetFloat("_AmbientPower", 2);
        yield return new WaitForSeconds(0.1f);
        light_rend.material.DOFloat(0, "_AmbientPower", 0.25f);
        // The return swing takes 1 s, longer than most intervals between bumps, so a new bump
        // usually interrupts it.
        trans.DOLocalRotate(new Vector3(90, 0, 0), 1);
    }
}
