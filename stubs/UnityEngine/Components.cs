// Stand-in for Unity's engine (UnityEngine): rendering, camera, animation, particle and audio
// components. Nothing is drawn, played or simulated: the members keep the values set on them. An
// Animation plays a clip for its length as time passes (a blank clip has length 0).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = { new Material(Shader.Find("Default")) };
        [NonSerialized] bool m_instanced; // material(s), as Unity's, are the renderer's copies of its shared materials, made at the first read and named "<name> (Instance)"
        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and its object is active, unlike Unity, where it
        /// is true only while some camera actually renders it.
        /// </summary>
        public bool isVisible => enabled && m_gameObject.activeInHierarchy;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>
        /// A zero-size box at the object's position in this stub, unlike Unity, which gives the
        /// world-space box around the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Material material { get => materials.Length > 0 ? m_materials[0] : null; set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
        public Material sharedMaterial { get => m_materials.Length > 0 ? m_materials[0] : null; set => material = value; }
        public Material[] materials { get { if (!m_instanced) { m_materials = Array.ConvertAll(m_materials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); m_instanced = true; } return m_materials; } set => m_materials = value ?? new Material[0]; }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4, Color = 2 }
    public class Camera : Behaviour
    {
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ;
        public static Camera[] allCameras => PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        /// <summary>
        /// Taken once from the screen size when the camera is made, so a later SetResolution leaves
        /// it unchanged; Unity keeps it matching the screen until it is set.
        /// </summary>
        public float aspect { get; set; } = (float)Screen.width / Screen.height;
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        public float pixelWidth => pixelRect.width;
        public float pixelHeight => pixelRect.height;

        // Projection math (pinhole or orthographic), so screen/world conversions are consistent.
        float HalfHeightAt(float dist) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * dist;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = transform.InverseTransformPoint(p);
            var r = pixelRect;
            float hh = HalfHeightAt(v.z), hw = hh * r.width / Mathf.Max(r.height, 1f);
            if (!orthographic && Mathf.Abs(v.z) < 1E-06f) return new Vector3(0f, 0f, v.z);
            return new Vector3(r.x + (v.x / hw + 1f) * 0.5f * r.width, r.y + (v.y / hh + 1f) * 0.5f * r.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var r = pixelRect;
            float hh = HalfHeightAt(s.z), hw = hh * r.width / Mathf.Max(r.height, 1f);
            var local = new Vector3(((s.x - r.x) / r.width * 2f - 1f) * hw, ((s.y - r.y) / r.height * 2f - 1f) * hh, s.z);
            return transform.TransformPoint(local);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); var r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            var far = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which renders the camera's view at once.
        /// </summary>
        public void Render() { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate, BasedOnRenderers, BasedOnClipBounds, BasedOnUserBounds }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }
    public sealed class AnimationState
    {
        public AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
        public string name { get; set; }
        public AnimationClip clip { get; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public float length => clip != null ? clip.length : 0f;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        internal bool Running => enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
    }

    public class Animation : Behaviour, IEnumerable, ITicking
    {
        readonly List<AnimationState> m_states = new List<AnimationState>();
        AnimationClip m_clip;
        public AnimationClip clip { get => m_clip; set => m_clip = value; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public bool isPlaying => m_states.Any(s => s.Running);

        public AnimationState this[string name]
        {
            get
            {
                var s = m_states.FirstOrDefault(x => x.name == name);
                // On an object flagged m_placeholder, an unknown name gets a new blank clip of
                // length 0; otherwise it gives null, as in Unity.
                if (s == null && m_gameObject != null && m_gameObject.m_placeholder) { AddClip(new AnimationClip { name = name }, name); s = m_states.Last(); }
                return s;
            }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            m_states.RemoveAll(s => s.name == newName);
            m_states.Add(new AnimationState(newName, clip) { wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
            if (m_clip == null) m_clip = clip;
        }
        /// <summary>
        /// The frame range and loop frame are ignored and the whole clip is added, unlike Unity,
        /// which cuts the given frames into a new clip.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) => AddClip(clip, newName);
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public int GetClipCount() => m_states.Count;
        public bool IsPlaying(string name) => this[name]?.Running ?? false;

        public bool Play() => m_clip != null && Play(m_states.FirstOrDefault(s => s.clip == m_clip)?.name ?? m_clip.name);
        /// <summary>
        /// The mode is ignored and same-layer states are stopped, unlike Unity, which applies the
        /// given mode.
        /// </summary>
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var o in m_states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) Stop(o);
            s.enabled = true; s.time = 0f; s.weight = 1f;
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        /// <summary>
        /// The fade length is ignored, so the state switches at once, unlike Unity, which blends
        /// weights over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
        static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; }
        public void Stop() { foreach (var s in m_states) Stop(s); }
        public void Stop(string name) { var s = this[name]; if (s != null) Stop(s); }
        public IEnumerator GetEnumerator() => m_states.ToArray().GetEnumerator();
        internal override void CopyFrom(Component src)
        {
            base.CopyFrom(src);
            foreach (var s in ((Animation)src).m_states)
                m_states.Add(new AnimationState(s.name, s.clip) { wrapMode = s.wrapMode, speed = s.speed, layer = s.layer });
        }

        void ITicking.Tick(float dt) { foreach (var s in m_states) if (s.enabled) s.time += dt * s.speed; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        /// <summary>
        /// Play and CrossFade change nothing in this stub, unlike Unity, which moves the animator
        /// to the named state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) { }
        public void SetFloat(string name, float v) => m_params[name] = v;
        public float GetFloat(string name) => m_params.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    public sealed class AnimationCurve
    {
        public Keyframe[] keys { get; set; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public AnimationCurve() : this(new Keyframe[0]) { }
        public int length => keys.Length;
        public Keyframe this[int i] => keys[i];
        // Linear interpolation between keys (tangents are not modelled).
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return Mathf.Lerp(a.value, b.value, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
                }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float ts, float vs, float te, float ve) => new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
    }
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    public class ParticleSystem : Component
    {
        bool m_playing;
        public bool isPlaying => m_playing;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float time { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public float emissionRate { get; set; } = 10f;
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public uint randomSeed { get; set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_playing = true; if (withChildren) foreach (var p in Children()) p.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { m_playing = false; time = 0f; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { m_playing = false; if (withChildren) foreach (var p in Children()) p.Pause(false); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { if (withChildren) foreach (var p in Children()) p.Clear(false); }
        public bool IsAlive() => IsAlive(true);
        /// <summary>
        /// False at once after Stop or Pause, since no particles are kept; in Unity a stopped
        /// system stays alive until its particles expire.
        /// </summary>
        public bool IsAlive(bool withChildren) => m_playing || (withChildren && Children().Any(p => p.m_playing));
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
    }
    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
    }
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public bool enabled { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public void ClearParticles() { }
    }

    public class AudioSource : Behaviour, ITicking
    {
        bool m_playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public int priority { get; set; } = 128;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying => m_playing && clip != null && (loop || time < clip.length);
        public void Play() { m_playing = true; time = 0f; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which waits that many
        /// samples.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { m_playing = false; time = 0f; }
        public void Pause() => m_playing = false;
        void ITicking.Tick(float dt) { if (m_playing) time += dt * pitch; }
    }
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
