/*
 * Holds inspector references to the music controller, a loading UI and a mixer group.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class Music_Player : MonoBehaviour
{    
    public Music_Controller mus_control;
    public Loading_UI load_UI;
    public AudioMixerGroup mixer;
}
