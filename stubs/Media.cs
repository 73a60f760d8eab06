// Engine stand-in (Unity is not rebuilt): sound, animation, lights, particles, renderers and materials.
// Values are kept; nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        float startTime;
        bool playing;

        /// <summary>
        /// Playing ends by the clock, clip.length seconds of Time.time after Play, so pitch is
        /// ignored, where under Unity a higher pitch ends the clip sooner.
        /// </summary>
        public bool isPlaying => playing && clip != null && Time.time < startTime + clip.length;
        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() => playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            GameObject shot = new GameObject("One shot audio");
            shot.transform.position = position;
            AudioSource source = shot.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Engine.timedDestroy.Add((shot, Time.time + (clip == null ? 0 : clip.length)));
        }
    }

    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
    }

    public enum AnimationBlendMode { Blend, Additive }

    public class AnimationState
    {
        public string name;
        public AnimationBlendMode blendMode;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool isPlaying { get; private set; }
        public string lastPlayed { get; private set; }
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name };
        public bool Play() { if (clip == null) return false; isPlaying = true; lastPlayed = clip.name; return true; }
        public void CrossFade(string name) { isPlaying = true; lastPlayed = name; }
        /// <summary>
        /// A queued name is dropped while anything plays, and isPlaying never turns false again,
        /// where Unity queues the animation to follow the current one.
        /// </summary>
        public void CrossFadeQueued(string name) { if (!isPlaying) CrossFade(name); }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public LightShadows shadows = LightShadows.Soft;
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color color) => colors[name] = color;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        Material shared;
        public Material material { get => shared ?? (shared = new Material()); set => shared = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
