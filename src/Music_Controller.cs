/*
 * Plays background music on two sources and cross-fades between them, so each clip overlaps the
 * start of the next. Play_Music replaces any running playlist with a new Loop coroutine. Loop
 * tells the visualizer which source is current, waits until the clip is near its end and then
 * fades the other source in. Mute, filter and mixer settings are applied to both sources, so the
 * swap stays seamless.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Music_Controller : MonoBehaviour
{
    /// <summary>
    /// The two sources take turns; current_source points at whichever one is meant to be heard.
    /// </summary>
    public AudioSource a_source, b_source;
    public AudioLowPassFilter filter_a, filter_b;
    public AudioClip[] clips;

    /// <summary>
    /// Remembered so that a new Play_Music call can stop the old playlist before it starts the next
    /// one.
    /// </summary>
    private IEnumerator loop_enumerator;
    private AudioSource current_source;

    public static Music_Controller instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }
    
    public void Play_Music(AudioClip[] _clips, float fade_lenght, bool loop = true)
    {
        // Without this, two Loop coroutines would drive the same sources at once.
        if (loop_enumerator != null) StopCoroutine(loop_enumerator);

        loop_enumerator = Loop(_clips, fade_lenght, loop);
        StartCoroutine(loop_enumerator);
    }
    
    IEnumerator Loop(AudioClip[] _clips, float fade_lenght, bool loop = true)
    {
        // Every new playlist starts on source a at full volume with b silent, whatever state the
        // previous one left.
        current_source = a_source;
        
        a_source.volume = 1;
        b_source.volume = 0;
        
        // The list plays once even when loop is false.
        do
        {
            for (int i = 0; i < _clips.Length; i++)
            {
                // A clip that the cross-fade below already started keeps playing.
                if (current_source.clip != _clips[i] || !current_source.isPlaying)
                {
                    current_source.clip = _clips[i];
                    current_source.Play();
                }
                
                _Vis_Manager_Controller.Set_Audio_Source(current_source);

                // The fade starts fade_lenght seconds before the end. A 180 second clip with a 7
                // second fade waits 173 seconds.
                float fade_time = current_source.clip.length - fade_lenght;
                yield return new WaitForSeconds(fade_time);

                Debug.Log("swap music");

                // The next clip starts on the silent source, so the fade below overlaps the two.
                AudioSource next_source = current_source == a_source ? b_source : a_source;
                // Without looping, nothing starts after the last clip, so the fade below only
                // silences the finished source.
                if (loop || i + 1 < _clips.Length)
                {
                    next_source.clip = _clips[(i + 1) % _clips.Length];
                    next_source.Play();
                }
            
                // current_source switches before the fade, so the next pass of the for loop
                // already works on the source that is fading in.
                if (current_source == a_source)
                {
                    current_source = b_source;
                    // Volume moves by 0.1 every half second, so a full swap takes roughly five
                    // seconds, whatever fade_lenght is.
                    while (a_source.volume > 0)
                    {
                        a_source.volume -= 0.1f;
                        b_source.volume += 0.1f;
                        yield return new WaitForSeconds(0.5f);
                    }
                }
                else
                {
                    current_source = a_source;
                    while (b_source.volume > 0)
                    {
                        b_source.volume -= 0.1f;
                        a_source.volume += 0.1f;                    
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
        } while (loop);
    }
    
    public void Mute(bool b)
    {
        a_source.mute = b;
        b_source.mute = b;
    }

    /// <summary>
    /// Only stops the coroutine it is given, then halts both sources.
    /// </summary>
    public void Stop_Music(IEnumerator i_enum)
    {
        StopCoroutine(i_enum);
        a_source.Stop();
        b_source.Stop();
    }

    public void Set_Audio_Filter(bool b)
    {
        filter_a.enabled = b;
        filter_b.enabled = b;
    }

    public void Set_Audio_Mixer(UnityEngine.Audio.AudioMixerGroup mixer)
    {
        a_source.outputAudioMixerGroup = mixer;
        b_source.outputAudioMixerGroup = mixer;
    }
}
