/*
 * Holds one persistent set of sound-effect sources and clips behind static methods, so any script
 * can play a sound without holding a reference. Awake copies the inspector arrays into static
 * arrays, and every static method reads those copies. So nothing here may be called before the
 * first instance's Awake has run. Play uses a single main source, _Play borrows an idle source
 * from a pool, and Multiple_Audio fills the first sources of the pool with staggered copies of one
 * clip.
 */
using UnityEngine;

public class Audio_Manager : MonoBehaviour
{
    /// <summary>
    /// Multiplies the volume that _Play sets. After a custom track is chosen it is 0.75, so
    /// _Play(i, 1) gives 0.75.
    /// </summary>
    public static float volume_factor = 1f;

    public static AudioSource a_source;
    
    [SerializeField] private AudioClip[] clips;

    public static AudioClip[] clips_static;
    
    [SerializeField] private AudioSource[] _a_sources;

    public static AudioSource[] a_sources_static;

    public static Audio_Manager instance;

    private void Awake()
    {
        // Only the first instance survives; a later copy destroys its own GameObject and returns
        // before it can overwrite the static arrays.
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

        a_source = GetComponent<AudioSource>();
        
        clips_static = new AudioClip[clips.Length];
        a_sources_static = new AudioSource[_a_sources.Length];
        
        for (int i = 0; i < clips.Length; i++)
        {
            clips_static[i] = clips[i];
        }
        
        for (int i = 0; i < _a_sources.Length; i++)
        {
            a_sources_static[i] = _a_sources[i];
        }
    }
    
    public static bool Have_Global_Audio()
    {
        // A missing "audio" key reads as 0, so this is false until the value 1 has been stored.
        return PlayerPrefs.GetInt("audio") == 1;
    }
    
    public static void Mute_Audio(bool b)
    {
        a_source.mute = b;
        for (int i = 0; i < a_sources_static.Length; i++)
        {
            a_sources_static[i].mute = b;
        }
    }
    
    public static void Play(int i)
    {
        // Replaces whatever the main source was playing, so a second Play call cuts off the first.
        a_source.clip = clips_static[i];
        a_source.Play();
    }

    public static void _Play(int i, float _volume = 1)
    {
        for (int j = 0; j < a_sources_static.Length; j++)
        {
            // Uses the first idle source in the pool; when every source is busy, the sound is
            // dropped.
            if (!a_sources_static[j].isPlaying)
            {
                a_sources_static[j].clip = clips_static[i];
                a_sources_static[j].volume = _volume * volume_factor;
                a_sources_static[j].Play();
                break;
            }
        }
    }
    
    public static void Multiple_Audio(int index, int count, float min_delay = 0.1f, float max_delay = 1f, float vol_min = 0.1f, float vol_max = 1f)
    {
        for (int i = 0; i < count; i++)
        {
            a_sources_static[i].volume = Random.Range(vol_min, vol_max);
            a_sources_static[i].clip = clips_static[index];
            // The delay is a fresh random value times the index, so source 0 starts at once; a
            // draw of 0.5 for i = 2 waits 1 second.
            a_sources_static[i].PlayDelayed(Random.Range(min_delay, max_delay) * i);
        }
    }
}
