/*
 * Raises a group of tiles in a wave around a randomly chosen focus tile, driven by a music value.
 * OnEnable starts a coroutine that runs Sort every 0.05 s. Sort picks a new focus when the value
 * rises, reorders the tiles by distance from the focus, and tweens each tile's height. The height
 * grows as a power of the tile's rank, so tiles far from the focus rise most, or the nearest ones
 * when inverse is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class Multi_Tiles : MonoBehaviour {

    [SerializeField]
    private List<Transform> tile_trans;
    [SerializeField]
    public Mode mode;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;
    [SerializeField]
    private bool inverse;
    [SerializeField]
    private int pow_level = 3;
    [SerializeField]
    private float _y = -0.5f;
    [SerializeField]
    private float coeff = 0.003f;

    [SerializeField]
    private float tween_time = 0.3f;
    [SerializeField]
    private float ready_delay;

    [SerializeField]
    private float color_coeff = 2;
    /// <summary>
    /// Reused every Sort as the base position of each tile, with its y forced to _y.
    /// </summary>
    private Vector3[] init_poses;
    /// <summary>
    /// Local position of the current focus tile, which sets the sort order.
    /// </summary>
    private Vector3 random_pos;
    /// <summary>
    /// Seconds accumulated in 0.05 s steps; once past ready_delay, the peak resets so a new focus
    /// can be chosen.
    /// </summary>
    private float t;
    private float last_value;


    // Use this for initialization
    void Start () {
        init_poses = new Vector3[tile_trans.Count];
        for (int i = 0; i < tile_trans.Count; i++)
        {
            init_poses[i] = tile_trans[i].localPosition;
        }
    }
    private void OnEnable()
    {
        // Stopping first keeps a re-enable from running two loops side by side.
        StopCoroutine("_update");
        StartCoroutine("_update");
    }
    IEnumerator _update()
    {
        yield return new WaitForSeconds(.05f);

        Sort();

        // The loop keeps going by starting a fresh coroutine after each pass instead of looping
        // inside one.
        StartCoroutine("_update");
    }
 
    private void Sort()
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
        // Values outside [min, max] skip the whole pass, so the tiles hold their last targets.
        if (vis_value < min || vis_value > max)
        {
            return;
        }

        t += .05f;
        if(t > ready_delay)
        {
            t = 0;
            last_value = 0;
        }

        // A new focus is picked only when the value beats the current peak, which is cleared every
        // ready_delay.
        if (last_value < vis_value)
        {
            int rand = Random.Range(0, tile_trans.Count);
            random_pos = tile_trans[rand].localPosition;
            last_value = vis_value;
        }

        // After sorting, index 0 is the tile nearest the focus, so list order tracks distance.
        tile_trans.Sort(Sort_By_Distance);
        for (int i = 0; i < tile_trans.Count; i++)
        {
            // Stops running tweens so the new targets replace them rather than fight them.
            tile_trans[i].DOKill();
        }
        for (int i = 0; i < tile_trans.Count; i++)
        {
            init_poses[i] = tile_trans[i].localPosition;
            init_poses[i].y = _y;

            int index = i;
            if (inverse)
            {
                index = tile_trans.Count - 1 - i;
            }
            
            // For example, with pow_level 3, index 2, value 50 and coeff 0.003, this gives 8 * 50
            // * 0.003 = 1.2, so the tile goes to y = -0.5 + 1.2 = 0.7.
            float add_v = Mathf.Pow(index, pow_level) * vis_value *  coeff;
            
            tile_trans[i].DOLocalMoveY(init_poses[i].y + add_v, tween_time);
        }
    }
    /// <summary>
    /// Comparison for List.Sort: orders by squared distance to random_pos, which gives the same
    /// order as true distance without a square root.
    /// </summary>
    private int Sort_By_Distance(Transform A, Transform B)
    {
        return (random_pos - A.localPosition).sqrMagnitude.CompareTo((random_pos - B.localPosition).sqrMagnitude);
    }
}
