/*
 * Spawns paired markers in the scene while a music value stays above a threshold. Every 0.3 s of
 * loud input, FixedUpdate casts a ray from the center of the main camera's view. If the ray hits,
 * Generate creates a prefab instance at the hit height and spreads its first two children apart by
 * an amount set by the current value.
 */
using UnityEngine;

using DG.Tweening;

public class Rig_Generator : MonoBehaviour {

    [SerializeField]
    private Transform parent;
    [SerializeField]
    private float interval;
    [SerializeField]
    private float offset;
    [SerializeField]
    private Mode mode;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100;
    [SerializeField]
    private float coeff = 0.003f;
    [SerializeField]
    private GameObject rigger_prefab;

    /// <summary>
    /// Set by rig_trigger as 2D colliders on layer 1 enter or leave.
    /// </summary>
    public bool generate;

    private RaycastHit hit;
    private float vis_value;

    /// <summary>
    /// Seconds of above-min input since the last raycast.
    /// </summary>
    private float timer;

    // Use this for initialization
    void Start () {

    }
    private void FixedUpdate()
    {
        // Reset each step so an unlisted mode reads as 0.
        vis_value = 0;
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
        if (vis_value > min)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step length, so this counts game
            // time; time only accumulates while the value is above min.
            timer += Time.deltaTime;
            if(timer > 0.3f)
            {
                // Screen center, cast toward whatever the main camera is looking at.
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.3f));                
                Debug.DrawRay (ray.origin, ray.direction, Color.green);

                // Limited to 100 units and to layer 4 only.
                if (Physics.Raycast(ray, out hit, 100, 1 << 4) == true)
                {
                    if(hit.collider != null)
                    {
                        Generate(hit.point.y);
                    }
                }
                // Reset whether or not the ray hit, so attempts stay at least 0.3 s apart.
                timer = 0;
            }
        }
    }
    private void Generate(float y)
    {
        
        // The prefab needs at least two children, which GetChild(0) and GetChild(1) read below.
        GameObject rigger = Instantiate(rigger_prefab);

        rigger.transform.SetParent(parent);

        float x = Random.Range(-2f,2f);
        // World position: random x in [-2, 2], the hit's y, and a fixed z of offset.
        rigger.transform.position = new Vector3(x, y, offset);

        Transform r, l;

        r = rigger.transform.GetChild(0);
        l = rigger.transform.GetChild(1);

        // For example, a value of 0.4 gives children at local x = +2 and -2, tweened over 0.2 s.
        float rig_x = vis_value * 5f;

        r.DOLocalMoveX(rig_x, 0.2f);
        l.DOLocalMoveX(-rig_x, 0.2f);
    }
    private void Clear()
    {
        // Destroy takes effect at the end of the frame, so childCount stays stable during this
        // loop.
        for(int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }
}
