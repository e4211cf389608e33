// Stand-in for Unity's rendering types (UnityEngine.Renderer, MeshRenderer, SpriteRenderer,
// ParticleSystemRenderer, Material, TextMesh, Sprite, Texture, Texture2D, Font, TextAsset,
// RenderSettings, QualitySettings, FogMode):
// nothing is drawn; every value is kept and readable, and visibility messages follow the renderers'
// enabled/active state. Plain, written from how the scripts call it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    /// <summary>Named shader values kept in dictionaries; "color" is "_Color", the main texture "_MainTex".</summary>
    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        // The renderer whose own copy this is (made by reading Renderer.material).
        internal Renderer instanceOwner;

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        /// <summary>An unset "_Color" reads white (the default material colour); other unset colours read clear.</summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : Color.clear;
        public void SetColor(string name, Color value) => colors[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    /// <summary>A renderer that draws nothing. Visible while enabled on an object active in the hierarchy.</summary>
    public class Renderer : Component
    {
        internal bool enabledFlag = true;
        internal Material shared;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public Material sharedMaterial { get => shared; set => shared = value; }

        /// <summary>This renderer's own material: the first read replaces the shared one by a copy.</summary>
        public Material material
        {
            get
            {
                if (shared == null || ReferenceEquals(shared.instanceOwner, this)) return shared;
                var copy = new Material(shared) { name = shared.name + " (Instance)", instanceOwner = this };
                shared = copy;
                return copy;
            }
            set => shared = value;
        }

        // Renderers that were visible at the last check (never changed in place: each frame stores a new set).
        static HashSet<Ref> visibleNow = new HashSet<Ref>();

        /// <summary>Called by the engine each frame after LateUpdate: OnBecameVisible for a renderer that
        /// starts to count as visible (enabled, on an object active in the hierarchy whose enabled scripts
        /// have had their Start), OnBecameInvisible for one that stops; both reach disabled scripts too.</summary>
        internal static void UpdateVisibility()
        {
            var now = new HashSet<Ref>();
            foreach (Renderer r in StandIn.Engine.Live<Renderer>())
                if (r && r.enabledFlag && r.gameObject.activeInHierarchy && (visibleNow.Contains(new Ref(r)) || Started(r.gameObject)))
                    now.Add(new Ref(r));
            var before = visibleNow;
            visibleNow = now;
            foreach (Ref x in before)
                if (!now.Contains(x) && x.r && x.r.gameObject)
                    x.r.gameObject.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            foreach (Ref x in now)
                if (!before.Contains(x) && x.r)
                    x.r.gameObject.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
        }

        // A script's Start comes before its object's first OnBecameVisible.
        static bool Started(GameObject g)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                if (b.enabled && !b.started) return false;
            return true;
        }

        readonly struct Ref : IEquatable<Ref>
        {
            public readonly Renderer r;
            public Ref(Renderer r) { this.r = r; }
            public bool Equals(Ref o) => ReferenceEquals(r, o.r);
            public override bool Equals(object o) => o is Ref x && Equals(x);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(r);
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>The renderer that sits next to a ParticleSystem (add it with the system, as Unity does).</summary>
    public class ParticleSystemRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>3D text: keeps its text and colour.</summary>
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A sprite with its size in world units (bounds centred on the pivot).</summary>
    public class Sprite : Object
    {
        internal Bounds box;
        public Bounds bounds => box;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
    }

    public static class RenderSettings
    {
        static Color fogColour = new Color(0.5f, 0.5f, 0.5f, 1f);
        static FogMode mode = FogMode.ExponentialSquared;
        static float density = 0.01f;
        public static Color fogColor { get => fogColour; set => fogColour = value; }
        public static FogMode fogMode { get => mode; set => mode = value; }
        public static float fogDensity { get => density; set => density = value; }
    }

    public static class QualitySettings
    {
        static int aa = 0;
        public static int antiAliasing { get => aa; set => aa = value; }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>Host-facing helpers for art placeholders and for reading what a material holds.</summary>
    public static class Art
    {
        /// <summary>A sprite of width x height world units, pivot at its centre.</summary>
        public static Sprite Sprite(string name, float width, float height) =>
            new Sprite { name = name, box = new Bounds(Vector3.zero, new Vector3(width, height, 0.2f)) };

        public static Material Material(string name) => new Material { name = name };

        /// <summary>One line: the material's name, then every colour, float and texture offset it holds.</summary>
        public static string Describe(Material m)
        {
            if (m == null) return "none";
            var ci = CultureInfo.InvariantCulture;
            var parts = new List<string> { m.name };
            foreach (var kv in m.colors.OrderBy(k => k.Key, StringComparer.Ordinal))
                parts.Add(string.Format(ci, "{0}=({1:0.###},{2:0.###},{3:0.###},{4:0.###})", kv.Key, kv.Value.r, kv.Value.g, kv.Value.b, kv.Value.a));
            foreach (var kv in m.floats.OrderBy(k => k.Key, StringComparer.Ordinal))
                parts.Add(string.Format(ci, "{0}={1:0.###}", kv.Key, kv.Value));
            foreach (var kv in m.offsets.OrderBy(k => k.Key, StringComparer.Ordinal))
                parts.Add(string.Format(ci, "{0}.offset=({1:0.###},{2:0.###})", kv.Key, kv.Value.x, kv.Value.y));
            return string.Join(" ", parts);
        }
    }
}
