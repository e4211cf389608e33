/*
 * Copies the inspector shake size and duration into static fields at Start, so any code can call
 * Shake to shake this object with iTween. With several instances, the last one to run Start wins.
 */
using UnityEngine;

public class Camera_shake : MonoBehaviour 
{ 
    [SerializeField]
    private Vector3 shake_size;
    public static Vector3 shake_size_static;
    public static GameObject this_gameobject_static;
    public static float shake_time_static;
    [SerializeField]
    private float time = 0.1f;
    void Start()
    {
        this_gameobject_static = this.gameObject;
        shake_size_static = shake_size;
        shake_time_static = time;
    }
    /// <summary>
    /// Start must have run first, or the static target is still null.
    /// </summary>
    public static void Shake()
    {
        iTween.ShakePosition(this_gameobject_static, shake_size_static, shake_time_static);
    }
}
