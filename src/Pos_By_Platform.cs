/*
 * At Start, moves this object to the local position held in the Android field.
 */
using UnityEngine;

public class Pos_By_Platform : MonoBehaviour
{
    [SerializeField]
    private Vector3 local_pos_ios;
    [SerializeField]
    private Vector3 local_pos_android;
    void Start() 
    {
        transform.localPosition = local_pos_android;
    }
}
