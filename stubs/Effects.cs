// Stand-in for the effect assets the scripts drive (Particle Playground, PigeonCoopToolkit trails,
// Unity standard image effects Twirl and BloomOptimized, Amplify Bloom): components that keep the
// values they are given and draw nothing.
using System;
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundParticlesC : MonoBehaviour
    {
        public bool emit = true;
        public float particleTimescale = 1f;

        public void Emit(bool setEmission)
        {
            emit = setEmission;
        }
    }

    // Named by src's OnPlaygroundFollower and OnPlaygroundParticle delegates.
    public class PlaygroundFollower
    {
    }

    public class PlaygroundEventParticle
    {
    }
}

namespace PigeonCoopToolkit.Effects.Trails
{
    [Serializable]
    public class PCTrailRendererData
    {
        public float Lifetime = 1f;
    }

    public class Trail : MonoBehaviour
    {
        public PCTrailRendererData TrailData = new PCTrailRendererData();
        public bool Emit = true;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Twirl : MonoBehaviour
    {
        public Vector2 radius = new Vector2(0.3f, 0.3f);
        public float angle = 50f;
        public Vector2 center = new Vector2(0.5f, 0.5f);
    }

    public class BloomOptimized : MonoBehaviour
    {
        public float threshold = 0.25f;
    }
}

namespace AmplifyBloom
{
    // src only finds and destroys it.
    public class AmplifyBloomEffect : MonoBehaviour
    {
    }
}
