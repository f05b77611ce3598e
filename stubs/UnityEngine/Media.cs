// Stand-in for the Unity engine's animation, audio, particles, camera and rendering placeholders (no picture, no sound: clips only keep time).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once, Loop }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        internal float startTime;
        public float speed = 1f;
        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        internal bool Running { get { return playing; } }
        /// <summary>A clip plays for length/speed seconds of game time, unless it loops; the engine ends it in its
        /// animation step after Update, so Update still sees it playing in the frame its time runs out.</summary>
        internal void Step()
        {
            if (playing && clip.wrapMode != WrapMode.Loop && speed != 0 && (Time.time - startTime) * Math.Abs(speed) >= clip.length) playing = false;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips) states[c.name] = new AnimationState { clip = c };
                    if (clip != null && !states.ContainsKey(clip.name)) states[clip.name] = new AnimationState { clip = clip };
                }
                return states;
            }
        }

        public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
        public int GetClipCount() { return States.Count; }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState o in States.Values) o.playing = false;
            s.playing = true;
            s.startTime = Time.time;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// The fade length is ignored here, so the named clip starts at once and every other clip
        /// stops at once; Unity blends over fadeLength seconds instead.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in States.Values) s.playing = false; }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.playing = false; }
        public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.Running) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Running; }

        internal static void StepAll()
        {
            foreach (Animation a in FindObjectsOfType<Animation>()) foreach (AnimationState s in a.States.Values) s.Step();
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays a clip for its length in real time (or until stopped when looping).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;
        public AudioRolloffMode rolloffMode;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying { get { return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); } }
        public void Play() { playing = true; startTime = Time.unscaledTime; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause is the same as Stop in this stub and keeps no paused position, whereas Unity keeps
        /// the playback position so that UnPause can resume from it.
        /// </summary>
        public void Pause() { playing = false; }
        internal override void EngineAwake() { if (playOnAwake && clip != null && !playing) Play(); }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;
        [NonSerialized] bool woken;

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && (loop || Time.time - startTime < duration); } }
        public bool isStopped { get { return !isPlaying; } }
        internal override void EngineAwake() { if (!woken && playOnAwake) Play(); woken = true; }
    }

    /// <summary>A perspective (or orthographic) projection of the camera's pose onto the screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        public static Camera mainCamera { get { return main; } }

        float Aspect { get { return (float)Screen.width / Screen.height; } }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

        Vector3 LocalOf(Vector3 screen, float depth)
        {
            float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
            if (orthographic) return new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, depth);
            return new Vector3(nx * TanHalf * Aspect * depth, ny * TanHalf * depth, depth);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            if (orthographic) return new Ray(transform.position + transform.rotation * LocalOf(screen, 0), transform.forward);
            // The perspective ray starts at the camera's own position in this stub, whereas Unity
            // starts it on the near clip plane.
            return new Ray(transform.position, transform.rotation * LocalOf(screen, 1f));
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) { return transform.position + transform.rotation * LocalOf(screen, screen.z); }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float sx = orthographic ? orthographicSize * Aspect : l.z * TanHalf * Aspect;
            float sy = orthographic ? orthographicSize : l.z * TanHalf;
            return new Vector3((l.x / sx + 1f) * 0.5f * Screen.width, (l.y / sy + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        [NonSerialized] Material instance;
        public Material sharedMaterial;
        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            // The copy takes only the shared material's name and main texture, so its color starts
            // white whatever the shared color is; Unity's instance copies every property of the
            // shared material.
            get { return instance ?? (instance = new Material { name = sharedMaterial != null ? sharedMaterial.name : "Default", mainTexture = sharedMaterial != null ? sharedMaterial.mainTexture : null }); }
            set { instance = value; }
        }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public Color color = Color.gray;
    }

    public static class Resources
    {
        /// <summary>No asset files here: a blank placeholder of the asked type, named after the path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // An object is always returned, even for a path with no asset, and a requested type
            // that is not an Object gives a Texture; Unity returns null when nothing is found at
            // the path.
            Object o = (Object)Activator.CreateInstance(typeof(Object).IsAssignableFrom(systemTypeInstance) ? systemTypeInstance : typeof(Texture));
            o.name = path;
            return o;
        }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Material skybox;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = new LightmapData[0];
    }
}
