/*
 * Enables the listed behaviours while this object's renderer is visible and disables them when it
 * is not. They start disabled.
 */
using UnityEngine;

public class Visible_Trigger : MonoBehaviour {

    [SerializeField]
    private MonoBehaviour[] mono_s;

    // Use this for initialization
    void Start () {
        OnBecameInvisible();
	}
    private void OnBecameVisible()
    {
        for(int i = 0; i < mono_s.Length; i++)
        {
            // Null entries are skipped, so empty slots in the array are tolerated.
            if(mono_s[i] != null)
            {
                mono_s[i].enabled = true;
            }
        }
    }
    private void OnBecameInvisible()
    {
        for (int i = 0; i < mono_s.Length; i++)
        {
            if (mono_s[i] != null)
            {
                mono_s[i].enabled = false;
            }
        }
    }
}
