/*
 * Keeps this object active only when its Android flag is set, each time it is enabled.
 */
using UnityEngine;

public class Platform_Specific : MonoBehaviour
{
    [SerializeField]
    private bool iOS;
    [SerializeField]
    private bool Android;

    void OnEnable()
    {
        gameObject.SetActive(Android);
    }
}
