/*
 * Shows an unlock banner with a brief slow-motion moment. Show activates the banner, plays its
 * animation, writes the mode name and starts Slow_Mo. Slow_Mo drops time to 3 percent with the
 * music filter on, then restores normal speed and hides the banner.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Unlock_Banner : MonoBehaviour
{
    [SerializeField]
    Animation anim;
    [SerializeField]
    Transform banner_tr;
    [SerializeField]
    Text Mode_text;
    [SerializeField]
    Text info_text;
    Vector3 init_pos;

    void Start() 
    {
        init_pos = banner_tr.position;
    }

    IEnumerator Slow_Mo()
    {
        Time.timeScale = 0.03f;
        Music_Controller m_control = GameObject.Find("_Music_Controller_").GetComponent<Music_Controller>();
        m_control.Set_Audio_Filter(true);
        // This wait uses scaled time, so at 0.03 it lasts about 3.3 real seconds. It needs an
        // object named "_Music_Controller_".
        yield return new WaitForSeconds(0.1f);
        m_control.Set_Audio_Filter(false);
        Time.timeScale = 1f;
        banner_tr.gameObject.SetActive(false);
    }
    public void Show(Mode_Type mode_to_unlock)
    {
        banner_tr.gameObject.SetActive(true);
        anim.Play();
        Mode_text.text = mode_to_unlock.ToString();
        StartCoroutine(Slow_Mo());
    }
}
