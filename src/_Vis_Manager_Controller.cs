/*
 * Shares a scene object found by the name "VisualizerManager" through static methods: the music
 * controller sets its audio source, and other code reads three scaled values from it. Start must
 * run before any static method is called, because until then vm is null.
 */
using UnityEngine;

public class _Vis_Manager_Controller : MonoBehaviour
{
    public static _Vis_Manager_Controller instance;
    
    private static VisManager vm = null;

    public static float coeff;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        
        // Scales every value read below; a raw 0.4 comes out as 0.46.
        coeff = 1.15f;
    }
    
    void Start()
    {
        vm = GameObject.Find("VisualizerManager").GetComponent<VisManager>();
    }

    public static void Set_Audio_Source(AudioSource source)
    {
        vm.audioSource = source;
    }

    public static float Get_Bass_Value()
    {
        // Bass, high and mid read controllers 2, 0 and 1 of the visualizer.
        return vm.Controllers[2].GetCurrentValue() * coeff;
    }
    
    public static float Get_High_Value()
    {
        return vm.Controllers[0].GetCurrentValue() * coeff;
    }
    
    public static float Get_Mid_Value()
    {
        return vm.Controllers[1].GetCurrentValue() * coeff;
    }
}
