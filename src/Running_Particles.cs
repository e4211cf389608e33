/*
 * Ties a particle system's start speed to Back_Manager.speed and raises its emission rate once
 * when that speed passes each of two thresholds. Back_Manager.on_reset calls Reset, which clears
 * the one-shot flags and restores the initial emission rate.
 */
using UnityEngine;

public class Running_Particles : MonoBehaviour {
    [SerializeField]
    private ParticleSystem p_sys;
    /// <summary>
    /// One-shot flags, one per threshold; this code reads only the first two.
    /// </summary>
    private bool[] phases;
    private float init_rate;
    private float init_speed;
    // Use this for initialization
    void Start () {
        phases = new bool[5];
        // Initial values captured before any change, used as the base for speed and for Reset.
        init_rate = p_sys.emissionRate;
        init_speed = p_sys.startSpeed;

        Back_Manager.on_reset += Reset;
    }
    private void OnEnable()
    {
        // Start subscribes the first time; an enable after a disable subscribes again.
        if (phases != null) Back_Manager.on_reset += Reset;
    }
    private void OnDisable()
    {
        Back_Manager.on_reset -= Reset;
    }
    private void Reset()
    {
        for(int i = 0; i < 5; i++)
        {
            phases[i] = false;
        }
        p_sys.emissionRate = init_rate;
    }
    private void FixedUpdate()
    {
        // A random speed between Back_Manager.speed and 5 more, on top of the initial speed,
        // chosen each fixed step.
        p_sys.startSpeed = init_speed + Random.Range(Back_Manager.speed, Back_Manager.speed + 5);

        // The flag makes each boost apply once per reset, even though the speed is checked every
        // step.
        if(!phases[0] && p_sys.startSpeed > 40)
        {
            p_sys.emissionRate += 20;
            phases[0] = true;
        }
        if (!phases[1] && p_sys.startSpeed > 80)
        {
            p_sys.emissionRate += 50;
            phases[1] = true;
        }
    }
}
