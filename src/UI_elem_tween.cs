/*
 * Slides a UI element into place each time it is enabled. It snaps to init_point, then after
 * tween_delay moves in local space to destination. On arrival it optionally shakes the camera and
 * plays a whoosh. Hide moves it back to init_point and deactivates it when the tween finishes.
 * iTween calls activate and deactivate by their string names, so renaming those methods silently
 * breaks the camera shake and the deactivation.
 */
using UnityEngine;

public class UI_elem_tween : MonoBehaviour 
{
    [SerializeField]
    bool shake_camera;
    [SerializeField]
    Vector3 init_point;
    [SerializeField]
    Vector3 destination;
    [SerializeField]
    float tween_delay;
    [SerializeField]
    float tween_time = 1f;
    [SerializeField]
    iTween.EaseType ease_show = iTween.EaseType.easeOutExpo;
    [SerializeField]
    iTween.EaseType ease_hide = iTween.EaseType.easeOutExpo;
	// Use this for initialization
	void Start () 
    {

	}
    void OnEnable() 
    {
        transform.localPosition = init_point;
        Show();
    }
    public void Show()
    {
        iTween.MoveTo(gameObject, iTween.Hash("delay", tween_delay,
                                              "position", destination,
                                              "time", tween_time,
                                              "islocal", true,
                                              "easetype", ease_show,
                                              "oncomplete", "activate"));
    }
    /// <summary>
    /// Runs only when the show tween completes, so the shake lands as the element arrives.
    /// </summary>
    void activate() 
    {
        if (shake_camera)
        {
            Camera_shake.Shake();
            Audio_Manager._Play(Audio_ID.WHOOSH_01, 0.64f);
        }        
    }
    public void Hide() 
    {
        iTween.MoveTo(gameObject, iTween.Hash("position",init_point,
                                              "time",tween_time,
                                              "islocal", true,
                                              "easetype", ease_hide,
                                              "oncomplete", "deactivate"));
    }
    void deactivate() 
    {
        gameObject.SetActive(false);
    }
}
