// Stand-in for the Audio Visualizer asset's VisManager and its controllers: high (0), mid (1) and
// bass (2) levels, about 0 to 1, from the samples that audioSource plays at its current position.
using System;
using UnityEngine;

public class VisController
{
    private readonly VisManager manager;
    private readonly int band;

    public VisController(VisManager manager, int band)
    {
        this.manager = manager;
        this.band = band;
    }

    public float GetCurrentValue()
    {
        return manager.GetBandLevel(band);
    }
}

public class VisManager : MonoBehaviour
{
    public AudioSource audioSource;

    private const int Window = 1024;
    private const int PreRoll = 256;         // samples read before the window to settle the filters
    private const float BassCutoff = 250f;   // Hz: below is bass
    private const float HighCutoff = 2000f;  // Hz: above is high, between is mid
    private static readonly float[] Gains = { 8f, 5f, 3f };  // high, mid, bass

    private VisController[] controllers;

    // Mean absolute amplitude per band for the window last read (before volume and gain).
    private AudioClip cachedClip;
    private int cachedPosition = -1;
    private readonly float[] means = new float[3];

    public VisController[] Controllers
    {
        get
        {
            if (controllers == null)
            {
                controllers = new[] { new VisController(this, 0), new VisController(this, 1), new VisController(this, 2) };
            }
            return controllers;
        }
    }

    public float GetBandLevel(int band)
    {
        if (audioSource == null || !audioSource.isPlaying || audioSource.mute)
        {
            return 0f;
        }
        AudioClip clip = audioSource.clip;
        if (clip == null)
        {
            return 0f;
        }
        int position = audioSource.timeSamples;
        if (!ReferenceEquals(clip, cachedClip) || position != cachedPosition)
        {
            Analyse(clip, position);
            cachedClip = clip;
            cachedPosition = position;
        }
        return Mathf.Clamp01(means[band] * Gains[band] * audioSource.volume);
    }

    // Reads a window at the play position, mixes it to mono and splits it with one-pole low-passes.
    private void Analyse(AudioClip clip, int position)
    {
        means[0] = means[1] = means[2] = 0f;
        int channels = Math.Max(1, clip.channels);
        int frames = Math.Min(Window, clip.samples - position);
        if (position < 0 || frames <= 0)
        {
            return;
        }
        int start = Math.Max(0, position - PreRoll);
        int total = position - start + frames;
        float[] data = new float[total * channels];
        clip.GetData(data, start);

        float rate = clip.frequency > 0 ? clip.frequency : 44100f;
        float aBass = 1f - (float)Math.Exp(-2.0 * Math.PI * BassCutoff / rate);
        float aHigh = 1f - (float)Math.Exp(-2.0 * Math.PI * HighCutoff / rate);
        float lowBass = 0f, lowHigh = 0f;
        double sumHigh = 0, sumMid = 0, sumBass = 0;
        for (int i = 0; i < total; i++)
        {
            float x = 0f;
            for (int c = 0; c < channels; c++)
            {
                x += data[i * channels + c];
            }
            x /= channels;
            if (i == 0)
            {
                lowBass = x;
                lowHigh = x;
            }
            lowBass += aBass * (x - lowBass);
            lowHigh += aHigh * (x - lowHigh);
            if (i < position - start)
            {
                continue;
            }
            sumBass += Math.Abs(lowBass);
            sumMid += Math.Abs(lowHigh - lowBass);
            sumHigh += Math.Abs(x - lowHigh);
        }
        means[0] = (float)(sumHigh / frames);
        means[1] = (float)(sumMid / frames);
        means[2] = (float)(sumBass / frames);
    }
}
