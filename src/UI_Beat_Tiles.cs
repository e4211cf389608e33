/*
 * Animates a group of tiles from audio. Every 0.05 seconds, Sort reads one band, chooses a random
 * focus tile when the value rises, orders the tiles by distance from that focus, and tweens each
 * tile's scale by its rank. Process keeps the loop going by restarting itself. OnEnable and Start
 * start it, and OnDisable stops it by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class UI_Beat_Tiles : MonoBehaviour 
{
    [SerializeField]
    List<Transform> tile_trans;
    [SerializeField]
    public Mode mode;
    [SerializeField]
    private float coeff = 0.003f;
    [SerializeField]
    private float color_coeff = 2f;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100f;
    [SerializeField]
    private int pow_level = 3;
    [SerializeField]
    private float _scale = 1f;
    [SerializeField]
    private float _y = -0.5f;
    [SerializeField]
    private bool inverse;
    [SerializeField]
    private float tween_time = 0.3f;
    [SerializeField]
    private float ready_delay;

    private Vector3[] init_poses;
    private Vector3[] init_scales;
    private Vector3 random_pos;
    Material[] mat_s;
    /// <summary>
    /// Seconds counted in 0.05-second sampling steps since last_value was last reset.
    /// </summary>
    float t;
    float last_value;

    void OnEnable()
    {
        StartCoroutine("Process");
    }
    void OnDisable()
    {
        StopCoroutine("Process");
    }
	// Use this for initialization
	void Start () 
    {
        init_poses = new Vector3[tile_trans.Count];
        init_scales = new Vector3[tile_trans.Count];
        mat_s = new Material[tile_trans.Count];
        for (int i = 0; i < tile_trans.Count; i++) 
        {
            init_poses[i] = tile_trans[i].localPosition;
            init_scales[i] = tile_trans[i].localScale;
        }
        // The loop is stopped first because OnEnable has already started one.
        StopCoroutine("Process");
        StartCoroutine("Process");
	}
    IEnumerator Process() 
    { 
        yield return new WaitForSeconds(0.05f);    
        Sort();
        StartCoroutine("Process");
    }
    void Sort() 
    {
        float value = 0; 
        switch (mode)
        { 
            case Mode.B:
                 value = _Vis_Manager_Controller.Get_Bass_Value();
            break;
            case Mode.H:
                value = _Vis_Manager_Controller.Get_High_Value();
                 break;
            case Mode.M:
                value = _Vis_Manager_Controller.Get_Mid_Value();
            break;
            case Mode.V:
                value = Music_Effect.packagedData;
                break;
        }
        // An out-of-range value skips the whole step, so the tiles keep their current tweens.
        if (value < min || value > max)
            return;
        t += 0.05f;
        // Once ready_delay has passed, the peak resets to 0, so the next positive value chooses a
        // new focus.
        if (t > ready_delay)
        {
            t = 0f;
            last_value = 0f ;
        }
  
        // A new focus is chosen only when the value beats the peak since the last reset.
        if (last_value < value)
        {
            int new_index = UnityEngine.Random.Range(0, tile_trans.Count);
            random_pos = tile_trans[new_index].localPosition;
            last_value = value;
        }
        // The list is sorted in place, so position i becomes the distance rank, with 0 nearest the
        // focus.
        tile_trans.Sort(Sort_By_Distance);

        for (int i = 0; i < tile_trans.Count; i++) 
        {
            // Running tweens are killed first so the new scale tweens do not fight them.
            tile_trans[i].DOKill();
        }

        for (int i = 0; i < tile_trans.Count; i++) 
        {
            init_scales[i] = _scale * Vector3.one;
            int index = i;
            if (inverse) index = tile_trans.Count - 1 - i;
            // Growth is rank^pow_level * value * coeff. For example, rank 2, pow_level 3, value 10
            // and coeff 0.003 give 8*10*0.003 = 0.24, which means scale 1.24 when _scale is 1.
            // With inverse set, the nearest tile gets the largest rank.
            float scale_ = (Mathf.Pow(index, pow_level) * value  * coeff);
            tile_trans[i].DOScale(new Vector3(init_scales[i].x + scale_, init_scales[i].y + scale_,1f),tween_time);
        }
    }
    /// <summary>
    /// Compares squared distances to the focus, which avoids square roots while keeping the same
    /// order. Nearer tiles sort first.
    /// </summary>
    int Sort_By_Distance(Transform A, Transform B)
    {
        Vector3 offset_a = random_pos - A.localPosition;
        float valA = offset_a.sqrMagnitude;
        return valA.CompareTo((random_pos - B.localPosition).sqrMagnitude);
    }
}
