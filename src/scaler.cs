using UnityEngine;
using System.Collections;

using DG.Tweening;

/// <summary>
/// Makes two transforms briefly swap scales in time with music. While the value is within range,
/// every ready_delay seconds it restarts a coroutine that tweens each transform to the other's
/// starting scale and then back.
/// </summary>
public class scaler : MonoBehaviour {
    [SerializeField]
    private Transform trans_a;
    [SerializeField]
    private Transform trans_b;
    public Mode mode;
    [SerializeField]
    private float min;
    [SerializeField]
    private float ready_delay;
    [SerializeField]
    private float max = 100;

    /// <summary>
    /// Starting scales, captured once, used as the swap targets.
    /// </summary>
    private Vector3 init_scale_a;
    private Vector3 init_scale_b;
    private float vis_value;
    private float t;

    // Use this for initialization
    void Start () {
        init_scale_a = trans_a.localScale;
        init_scale_b = trans_b.localScale;
    }
	
     void FixedUpdate () {
        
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
        }

        if (vis_value > min && vis_value < max)
        {
            t += Time.deltaTime;
            if(t > ready_delay)
            {
                t = 0;
                // Cancels the previous swap and its tweens so each pulse starts from the current
                // scale.
                StopCoroutine("Scaling");
                trans_a.DOKill();
                trans_b.DOKill();
                StartCoroutine("Scaling");
            }
        }
    }
    /// <summary>
    /// Each half of the swap lasts 0.1 s, so a full pulse takes 0.2 s.
    /// </summary>
    private IEnumerator Scaling()
    {
        trans_a.DOScale(init_scale_b, 0.1f);
        trans_b.DOScale(init_scale_a, 0.1f);
        yield return new WaitForSeconds(0.1f);
        trans_a.DOScale(init_scale_a, .1f);
        trans_b.DOScale(init_scale_b, .1f);
    }
}
