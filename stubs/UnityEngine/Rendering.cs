// Stand-in for the Unity engine's rendering, audio and animation components (UnityEngine).
// Nothing is drawn or heard: renderers, materials, line renderers, particle systems, cameras,
// audio sources and animators keep the values they are given. Sprites, textures and audio clips
// are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped here; Unity's RenderTexture keeps it as its depth.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    /// <summary>A blank sprite placeholder.</summary>
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetColor(string name, Color value) { if (name == "_Color") color = value; properties[name] = value; }
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; properties[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; properties[name + "_ST"] = value; }
        public Vector2 GetTextureOffset(string name) =>
            name == "_MainTex" ? mainTextureOffset : properties.TryGetValue(name + "_ST", out object v) ? (Vector2)v : Vector2.zero;
    }

    public class Renderer : Component
    {
        [NonSerialized] bool isEnabled = true;
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public Material sharedMaterial = new Material();
        public Material[] sharedMaterials;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        /// <summary>
        /// This getter returns the shared material itself, so a change reaches every renderer that
        /// uses it; Unity's material getter gives the renderer its own copy on first use.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials
        {
            get => sharedMaterials ?? (sharedMaterials = new[] { sharedMaterial });
            set { sharedMaterials = value; if (value.Length > 0) sharedMaterial = value[0]; }
        }
        /// <summary>
        /// In this stub, visible means enabled and active; in Unity it means the renderer is seen
        /// by some camera.
        /// </summary>
        public bool isVisible => isEnabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth = 1, endWidth = 1;
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    /// <summary>Keeps its emission and play state and the particles a script sets; nothing is simulated.</summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
        }

        public bool enableEmission = true;
        [NonSerialized] Particle[] particles = new Particle[0];

        public int particleCount => particles.Length;
        public void Emit(int count) =>
            particles = particles.Concat(Enumerable.Range(0, count).Select(i => new Particle { position = transform.position })).ToArray();
        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Length);
            Array.Copy(particles, into, n);
            return n;
        }
        public void SetParticles(Particle[] from, int size) => particles = from.Take(size).ToArray();
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        [NonSerialized] float? aspectSet;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public float aspect { get => aspectSet ?? (float)Screen.width / Screen.height; set => aspectSet = value; }
        /// <summary>
        /// Every camera is treated as orthographic and unrotated and spans the whole screen; Unity
        /// also handles perspective cameras, rotation and a camera's own viewport or target
        /// texture.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * w, c.y + (p.y / Screen.height * 2 - 1) * h, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / w + 1) / 2 * Screen.width, ((p.y - c.y) / h + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    /// <summary>A blank audio clip placeholder of the given length.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Keeps clip, volume, pitch and whether it plays; a clip that does not loop ends after its length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// A clip ends after its length whatever the pitch, while in Unity pitch changes playback
        /// speed.
        /// </summary>
        public bool isPlaying => playing && (loop || clip == null || Time.time - startedAt < clip.length);
        public float time { get => playing ? Time.time - startedAt : 0; set => startedAt = Time.time - value; }
        public void Play() { playing = true; startedAt = Time.time; }
        /// <summary>Plays the clip from a new object at the point, removed once the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip ? clip.length : 0f);
        }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
        /// <summary>
        /// volumeScale is ignored; Unity scales the one shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
        /// <summary>Output samples: silence, as nothing is heard.</summary>
        public void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }

    /// <summary>Keeps its parameters, layer weights and played state; there are no clips, so the host
    /// sends the animation events.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public float playbackTime;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        [NonSerialized] string state;
        [NonSerialized] float stateTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        /// <summary>
        /// The layer is ignored and one state is shared by all layers; its normalized time stays
        /// where Play or ForceStateNormalizedTime set it, whereas in Unity it advances as the state
        /// plays.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; stateTime = normalizedTime; }
        public void ForceStateNormalizedTime(float normalizedTime) => stateTime = normalizedTime;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { state = state, normalizedTime = stateTime, length = 1 };
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public bool Play(string animation) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
