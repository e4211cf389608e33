/*
 * Plays the splash sound and pulses the background with the bass level. Do activates the object,
 * hands its AudioSource to _Vis_Manager_Controller and plays it. After 5 seconds it fades the
 * volume from 1 to 0 over 2 seconds, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Splash_Screen : MonoBehaviour 
{
    [SerializeField]
    SpriteRenderer sp_rend;
    [SerializeField]
    SpriteRenderer back_rend;
    AudioSource a_source;
    [SerializeField]
    float coeff = 1f;
    float vis_value;
    Color color = Color.white;
    public IEnumerator Do()
    {
        gameObject.SetActive(true);
        yield return new WaitForSeconds(0f);
        
        a_source = GetComponent<AudioSource>();
        _Vis_Manager_Controller.Set_Audio_Source(a_source);
        a_source.Play();
        yield return new WaitForSeconds(5f);
        // iTween calls fade by name on every update with the interpolated value, so renaming fade
        // breaks the volume fade.
        iTween.ValueTo(gameObject, iTween.Hash("from",1,"to",0,"time",2f,"onupdate","fade"));
        yield return new WaitForSeconds(2f); 
        gameObject.SetActive(false);
    }
    void Update()
    {
        // Each colour channel is 0.6 plus the scaled bass. For example, bass 0.2 with coeff 1
        // gives grey 0.8.
        vis_value = _Vis_Manager_Controller.Get_Bass_Value() * coeff;
        color.r = 0.6f + vis_value; 
        color.g = 0.6f + vis_value; 
        color.b = 0.6f + vis_value;       
        back_rend.color = color;
    }
    void fade(float f) 
    {
        a_source.volume = f;
    }
    
}
