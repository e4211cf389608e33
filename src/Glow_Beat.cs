/*
 * Drives the bloom threshold from one audio band each frame. Start turns on BloomOptimized and
 * removes the Amplify bloom component. Update reads the band chosen by mode and lowers the
 * threshold as that value grows.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class Glow_Beat : MonoBehaviour 
{
    public Mode mode;
    BloomOptimized bloom;
    [SerializeField]
    public float coeff;
    [SerializeField]
    private float min;
    [SerializeField]
    private float max = 100f;
    float vis_value;
    [SerializeField]
    public float init_bloom = 0.5f;
	// Use this for initialization
    void Start() 
    {
        bloom = GetComponent<BloomOptimized>();
        bloom.enabled = true;
        Destroy(GetComponent<AmplifyBloom.AmplifyBloomEffect>());
	}
    public void Enable(bool b) 
    { 
        bloom.enabled = b;    
    }
	// Update is called once per frame
	void Update () 
    {
        // Mode.V has no case, so vis_value keeps its last value, which starts at 0.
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
        // Values outside the open range (min, max) leave the threshold unchanged. For example,
        // init_bloom 0.5, coeff 0.1 and a value of 2 give 0.25 - 0.3 = -0.05.
        if(vis_value > min && vis_value < max)
        bloom.threshold = (init_bloom * 0.5f) - (vis_value * coeff * 1.5f);
	}
}
