// Stand-in for Unity's audio device (UnityEngine.AudioClip, AudioSource, AudioListener, AudioLowPassFilter,
// UnityEngine.Audio.AudioMixerGroup) and for UnityEngine.WWW as the scripts use it: clips hold real sample
// data (or silence), sources play them on simulated unscaled time, the listener mixes what plays now.
// WWW loads "file://" URLs and decodes .wav itself, .mp3 with NLayer and .ogg with NVorbis.
using System;
using System.IO;
using System.Text;
using StandIn;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>Sample data: `samples` frames of `channels` interleaved floats at `frequency` Hz; null data is silence.</summary>
    public sealed class AudioClip : Object
    {
        internal float[] data;
        internal int frames, channelCount, rate;

        AudioClip() { }

        public float length => rate > 0 ? (float)frames / rate : 0f;
        public int samples => frames;
        public int channels => channelCount;
        public int frequency => rate;

        /// <summary>A clip of lengthSamples silent frames (the host's placeholders); SetData can fill it.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, frames = lengthSamples, channelCount = channels, rate = frequency };
        }

        internal static AudioClip FromSamples(string name, float[] interleaved, int channels, int frequency)
        {
            return new AudioClip { name = name, data = interleaved, frames = interleaved.Length / channels, channelCount = channels, rate = frequency };
        }

        /// <summary>Fills data with interleaved samples from frame offsetSamples on, wrapping round at the end.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = frames * channelCount;
            if (total == 0) return false;
            int start = (int)((long)Math.Max(0, offsetSamples) * channelCount % total);
            if (this.data == null) { Array.Clear(data, 0, data.Length); return true; }
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(start + i) % total];
            return true;
        }

        /// <summary>Writes interleaved samples from frame offsetSamples on, wrapping round at the end.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = frames * channelCount;
            if (total == 0) return false;
            if (this.data == null) this.data = new float[total];
            int start = (int)((long)Math.Max(0, offsetSamples) * channelCount % total);
            for (int i = 0; i < data.Length; i++) this.data[(start + i) % total] = data[i];
            return true;
        }

        internal float Sample(int frame, int channel) => data == null ? 0f : data[frame * channelCount + channel];
    }

    /// <summary>Plays its clip from the moment of Play on unscaled time; stops at the end unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        internal AudioClip m_Clip;
        internal float m_Volume = 1f;
        internal bool m_Playing;
        internal float m_StartAt;   // Time.unscaledTime at which position 0 is (later than now while delayed)
        public bool mute;
        public bool loop;
        /// <summary>
        /// Kept but never read: the mix here routes no source through a mixer group, unlike Unity.
        /// </summary>
        public AudioMixerGroup outputAudioMixerGroup;

        static bool watching = false;

        /// <summary>A new clip stops what the source was playing.</summary>
        public AudioClip clip
        {
            get => m_Clip;
            set { if (!ReferenceEquals(value, m_Clip)) m_Playing = false; m_Clip = value; }
        }

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (m_Clip == null || destroyed || !isActiveAndEnabled || (!loop && Elapsed >= m_Clip.length)) m_Playing = false;
                return m_Playing;
            }
        }

        /// <summary>Play position in seconds (0 while delayed or stopped).</summary>
        public float time
        {
            get
            {
                if (!isPlaying) return 0f;
                float len = m_Clip.length, t = Math.Max(0f, Elapsed);
                if (loop && len > 0) t %= len;
                return Math.Min(t, len);
            }
        }

        public int timeSamples => isPlaying ? Math.Min((int)(time * m_Clip.frequency), Math.Max(0, m_Clip.samples - 1)) : 0;

        float Elapsed => Time.unscaledTime - m_StartAt;

        public void Play() => Begin(0f);

        public void PlayDelayed(float delay) => Begin(Math.Max(0f, delay));

        public void Stop() => m_Playing = false;

        void Begin(float delay)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = m_Clip != null;
            m_StartAt = Time.unscaledTime + delay;
            if (!watching)
            {
                watching = true;
                Engine.AddUpdater(StopInactive);
            }
        }

        // A source whose object is made inactive or that is disabled stops, as in Unity.
        static bool StopInactive()
        {
            foreach (AudioSource s in Engine.Live<AudioSource>())
                if (s.m_Playing && !s.isActiveAndEnabled) s.m_Playing = false;
            return true;
        }

        /// <summary>Adds this source's output for one channel, from its current position on, times gain.</summary>
        internal void MixInto(float[] buffer, int channel, float gain)
        {
            AudioClip c = m_Clip;
            if (c.frequency <= 0 || c.samples <= 0 || c.data == null) return;
            int ch = Math.Min(Math.Max(channel, 0), c.channels - 1);
            double t0 = Elapsed, step = 1.0 / AudioListener.OutputRate;
            AudioLowPassFilter filter = GetComponent<AudioLowPassFilter>();
            bool filtered = filter != null && filter.enabled;
            // A one-pole smoother with a = 1 − e^(−2π·cutoff/44100), so a cutoff of 5000 gives a
            // of about 0.51. It has no resonance setting and starts again from zero on each call,
            // unlike Unity's filter, which also has lowpassResonanceQ.
            float a = filtered ? (float)(1.0 - Math.Exp(-2.0 * Math.PI * Math.Max(10f, filter.cutoffFrequency) / AudioListener.OutputRate)) : 1f;
            float low = 0f;
            for (int k = 0; k < buffer.Length; k++)
            {
                double t = t0 + k * step;
                float x = 0f;
                if (t >= 0)
                {
                    long frame = (long)(t * c.frequency);
                    if (frame >= c.samples) frame = loop ? frame % c.samples : -1;
                    if (frame >= 0) x = c.Sample((int)frame, ch);
                }
                if (filtered) { low += a * (x - low); x = low; }
                buffer[k] += x * gain;
            }
        }
    }

    /// <summary>Cuts the highs of the AudioSource on the same object while enabled.</summary>
    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f;
    }

    public class AudioListener : Behaviour
    {
        /// <summary>
        /// Fixed in this stub; in Unity the output rate comes from the audio device
        /// (AudioSettings.outputSampleRate).
        /// </summary>
        internal const int OutputRate = 44100;
        static float masterVolume = 1f;

        public static float volume { get => masterVolume; set => masterVolume = value; }

        /// <summary>
        /// The mix that plays now for one channel: every playing, unmuted source on an active object, at its
        /// current position, times its volume and the listener's volume.
        /// </summary>
        public static void GetOutputData(float[] samples, int channel)
        {
            if (samples == null) throw new ArgumentNullException(nameof(samples));
            if ((samples.Length & (samples.Length - 1)) != 0) { Debug.LogError("GetOutputData: the length of samples must be a power of 2"); return; }
            Array.Clear(samples, 0, samples.Length);
            foreach (AudioSource s in Engine.Live<AudioSource>())
                if (s.isPlaying && !s.mute) s.MixInto(samples, channel, s.volume * masterVolume);
        }
    }

    /// <summary>Loads a local file ("file://path") at once; audioClip decodes it (.wav, .mp3, .ogg).</summary>
    public class WWW
    {
        readonly string address;
        readonly byte[] content;
        string failure;
        AudioClip decoded;

        public WWW(string url)
        {
            address = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path))) path = Uri.UnescapeDataString(path);
                try { content = File.ReadAllBytes(path); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
                {
                    failure = "Couldn't open file " + path;
                }
            }
            else
            {
                failure = "Cannot resolve destination host";   // the stand-in device has no network
            }
        }

        /// <summary>
        /// Always true because the constructor reads the file at once, unlike Unity's WWW, which
        /// loads asynchronously and is done only when the download ends.
        /// </summary>
        public bool isDone => true;

        public AudioClip audioClip
        {
            get
            {
                if (decoded == null && content != null && failure == null)
                {
                    string path = address.Substring("file://".Length);
                    decoded = AudioFiles.Decode(Path.GetFileNameWithoutExtension(path), Path.GetExtension(path), content, out failure);
                }
                return decoded;
            }
        }

        public static string EscapeURL(string s) => EscapeURL(s, Encoding.UTF8);

        /// <summary>Percent-escapes every byte but letters, digits and "-_.!*()"; a space becomes '+'.</summary>
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        /// <summary>
        /// Public constructors exist only in this stub; in Unity mixer groups come from an
        /// AudioMixer asset and cannot be created with new.
        /// </summary>
        public AudioMixerGroup() { }
        public AudioMixerGroup(string name) { this.name = name; }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>Decodes audio file bytes into a clip: PCM/float .wav here, .mp3 by NLayer, .ogg by NVorbis.</summary>
    internal static class AudioFiles
    {
        internal static AudioClip Decode(string name, string extension, byte[] bytes, out string error)
        {
            error = null;
            string kind = Sniff(bytes) ?? (extension ?? "").TrimStart('.').ToLowerInvariant();
            try
            {
                switch (kind)
                {
                    case "wav": return Wav(name, bytes, out error);
                    case "mp3": return Mp3(name, bytes, out error);
                    case "ogg": return Ogg(name, bytes, out error);
                }
                error = "Unsupported audio file format";
            }
            catch (Exception e)
            {
                error = "Failed to decode audio: " + e.Message;
            }
            return null;
        }

        static string Sniff(byte[] b)
        {
            bool At(int i, string s) { if (b.Length < i + s.Length) return false; for (int k = 0; k < s.Length; k++) if (b[i + k] != s[k]) return false; return true; }
            if (At(0, "RIFF") && At(8, "WAVE")) return "wav";
            if (At(0, "OggS")) return "ogg";
            if (At(0, "ID3") || (b.Length > 1 && b[0] == 0xFF && (b[1] & 0xE0) == 0xE0)) return "mp3";
            return null;
        }

        static AudioClip Wav(string name, byte[] b, out string error)
        {
            error = null;
            int format = 0, channels = 0, rate = 0, bits = 0, pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = Encoding.ASCII.GetString(b, pos, 4);
                long size = BitConverter.ToUInt32(b, pos + 4);
                int body = pos + 8;
                if (id == "fmt " && size >= 16)
                {
                    format = BitConverter.ToUInt16(b, body);
                    channels = BitConverter.ToUInt16(b, body + 2);
                    rate = BitConverter.ToInt32(b, body + 4);
                    bits = BitConverter.ToUInt16(b, body + 14);
                    if (format == 0xFFFE && size >= 40) format = BitConverter.ToUInt16(b, body + 24);
                }
                else if (id == "data")
                {
                    if (channels <= 0 || rate <= 0) break;
                    int length = (int)Math.Min(size, b.Length - body);
                    int width = bits / 8;
                    if (!((format == 1 && (bits == 8 || bits == 16 || bits == 24 || bits == 32)) || (format == 3 && (bits == 32 || bits == 64))))
                    {
                        error = "Unsupported wav encoding (format " + format + ", " + bits + " bits)";
                        return null;
                    }
                    int count = length / (width * channels) * channels;
                    var data = new float[count];
                    for (int i = 0, o = body; i < count; i++, o += width)
                    {
                        switch (bits)
                        {
                            case 8: data[i] = (b[o] - 128) / 128f; break;
                            case 16: data[i] = BitConverter.ToInt16(b, o) / 32768f; break;
                            case 24: data[i] = ((b[o] << 8 | b[o + 1] << 16 | b[o + 2] << 24) >> 8) / 8388608f; break;
                            case 32: data[i] = format == 3 ? BitConverter.ToSingle(b, o) : BitConverter.ToInt32(b, o) / 2147483648f; break;
                            case 64: data[i] = (float)BitConverter.ToDouble(b, o); break;
                        }
                    }
                    return AudioClip.FromSamples(name, data, channels, rate);
                }
                pos = body + (int)Math.Min(size + (size & 1), int.MaxValue - body);
            }
            error = "Invalid wav file";
            return null;
        }

        static AudioClip Mp3(string name, byte[] b, out string error)
        {
            error = null;
            using (var mp3 = new NLayer.MpegFile(new MemoryStream(b)))
            {
                float[] all = ReadAll((buf, n) => mp3.ReadSamples(buf, 0, n));
                if (all.Length == 0 || mp3.Channels <= 0) { error = "Invalid mp3 file"; return null; }
                return AudioClip.FromSamples(name, all, mp3.Channels, mp3.SampleRate);
            }
        }

        static AudioClip Ogg(string name, byte[] b, out string error)
        {
            error = null;
            using (var ogg = new NVorbis.VorbisReader(new MemoryStream(b), true))
            {
                float[] all = ReadAll((buf, n) => ogg.ReadSamples(buf, 0, n));
                if (all.Length == 0 || ogg.Channels <= 0) { error = "Invalid ogg file"; return null; }
                return AudioClip.FromSamples(name, all, ogg.Channels, ogg.SampleRate);
            }
        }

        static float[] ReadAll(Func<float[], int, int> read)
        {
            var chunk = new float[16800];   // a multiple of every channel count up to 8
            var all = new float[0];
            int used = 0, n;
            while ((n = read(chunk, chunk.Length)) > 0)
            {
                if (used + n > all.Length) Array.Resize(ref all, Math.Max(all.Length * 2, used + n));
                Array.Copy(chunk, 0, all, used, n);
                used += n;
            }
            Array.Resize(ref all, used);
            return all;
        }
    }
}
