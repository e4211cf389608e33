/*
 * Moves a hidden object forward at boost_speed once something activates it. When it leaves a
 * layer-4 collider, it restores normal time, switches the background through the Back_Manager
 * found on "_Game_Manager", plays camera animations and returns to its start pose hidden. Start
 * caches references and then deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class back_tower : MonoBehaviour {

    [SerializeField]
    private ParticlePlayground.PlaygroundParticlesC prtcle;
    [SerializeField]
    private int back_index;

    private GameObject parent;
    private Vector3 init_pos;
    private Transform _trans;
    private Back_Manager b_manager;
    [SerializeField]
    private float boost_speed = 25;

    // Use this for initialization
    void Start ()
    {
        init_pos = transform.localPosition;
        _trans = transform;
        parent = transform.parent.gameObject;
        // The lookup happens while the object is still active, before it hides itself.
        b_manager = GameObject.Find("_Game_Manager").GetComponent<Back_Manager>();
        gameObject.SetActive(false);
    }
    void Update()
    {
        // Time.deltaTime is scaled by Time.timeScale, so slowed time slows this motion too.
        _trans.Translate(0, 0, boost_speed * Time.deltaTime, Space.Self);
    }
    private void OnTriggerExit(Collider col)
    {
        if(col.gameObject.layer == 4)
        {

            b_manager.Camera_fade_Anim.Play("skins_fade");
            // Global and particle time are set back to 1 together so the two stay in step.
            Time.timeScale = 1;
            prtcle.particleTimescale = 1;
            b_manager.Set_Back_Random(back_index);
            b_manager.Camera_Anim.Play("camera_speed_out");

            Reset();
        }
    }
    /// <summary>
    /// Keeps the engine time scale and the particle system's time scale equal.
    /// </summary>
    private void time_update(float f)
    {
        Time.timeScale = f;
        prtcle.particleTimescale = f;
    }
    /// <summary>
    /// Puts the object back at its first position and deactivates it, ready for the next
    /// activation.
    /// </summary>
    public void Reset()
    {
        _trans.localPosition = init_pos;
        gameObject.SetActive(false);
    }
}
