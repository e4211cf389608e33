/*
 * Disables two assigned behaviours when the scene starts.
 */
using UnityEngine;

public class Stop_Back : MonoBehaviour {
    [SerializeField]
    private MonoBehaviour mono1;
    [SerializeField]
    private MonoBehaviour mono2;

    // Use this for initialization
    void Start () {
        mono1.enabled = false;
        mono2.enabled = false;
    }
}
