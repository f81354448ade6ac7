// Stand-in for Unity's camera, animation, particles, audio, render/quality settings, timelines and nav agents: they keep the values set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, unlike Unity, where Screen.width and Screen.height
        /// report the current window or display size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>A plain perspective camera looking along its forward; screen is Screen.width x Screen.height.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The field of view is fixed at 60 degrees here, unlike Unity, where Camera.fieldOfView
        /// defaults to 60 but can be set.
        /// </summary>
        const float FieldOfView = 60f;

        /// <summary>The first enabled active camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float halfH = Math.Max(1e-4f, l.z) * Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * Screen.width / Screen.height;
            return new Vector3(0.5f + l.x / halfW * 0.5f, 0.5f + l.y / halfH * 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float halfH = v.z * Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * Screen.width / Screen.height;
            var l = new Vector3((v.x - 0.5f) * 2 * halfW, (v.y - 0.5f) * 2 * halfH, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    /// <summary>Keeps the parameters set; no clips play.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public void SetBool(string name, bool v) => parameters[name] = v;
        /// <summary>
        /// A trigger stays true here because nothing consumes it, unlike Unity, where the
        /// transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty in this stub, unlike Unity, where Play starts the system emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays, and isPlaying is not cleared when the clip's length has passed, unlike
        /// Unity, where a non-looping source stops at the end of its clip.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void UnPause() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip c) { }
    }

    /// <summary>Unity's immediate-mode GUI event (only named by the game).</summary>
    public class Event { }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public enum ShadowQuality { HardOnly = 1, All = 2 }
    public enum ShadowResolution { Medium = 1, VeryHigh = 3 }
    public enum ShadowProjection { CloseFit, StableFit }
    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; }
        public static ShadowResolution shadowResolution { get; set; }
        public static ShadowProjection shadowProjection { get; set; }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>A timeline asset; its "signals" (method name -> time) come from the Prefabs.json entry of its name.</summary>
    public class PlayableAsset : Object
    {
        internal Dictionary<string, float> Signals()
        {
            var d = new Dictionary<string, float>();
            if (Resources.PrefabEntry(name)?["signals"] is Newtonsoft.Json.Linq.JObject s)
                foreach (var kv in s) d[kv.Key] = (float)kv.Value;
            return d;
        }
    }

    /// <summary>Plays a timeline: time advances each frame; at each signal's time the director's object gets SendMessage(signal).</summary>
    public class PlayableDirector : Behaviour
    {
        static readonly List<PlayableDirector> playing = new List<PlayableDirector>();
        Dictionary<string, float> signals = new Dictionary<string, float>();
        public PlayableAsset playableAsset;
        public double time { get; set; }

        public void Play(PlayableAsset asset) { playableAsset = asset; time = 0; Play(); }
        public void Play()
        {
            signals = playableAsset?.Signals() ?? new Dictionary<string, float>();
            if (!playing.Contains(this)) playing.Add(this);
        }
        public void Pause() { playing.Remove(this); }
        public void Stop() { time = 0; playing.Remove(this); }

        internal static void TickAll(float dt)
        {
            foreach (PlayableDirector d in playing.ToList())
            {
                if (d.destroyed) { playing.Remove(d); continue; }
                if (!d.isActiveAndEnabled) continue;
                double from = d.time;
                d.time += dt;
                foreach (var s in d.signals.OrderBy(s => s.Value))
                    if (s.Value >= from && s.Value < d.time) d.SendMessage(s.Key);
                // Playback ends at the latest signal time, unlike Unity, where the timeline's own
                // duration sets the end.
                if (d.time >= d.signals.Values.DefaultIfEmpty(0f).Max()) d.Stop();
            }
        }
        internal static void Clear() => playing.Clear();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at Unity's default speed of 3.5.</summary>
    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        const float Speed = 3.5f;
        Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            if (!agents.Contains(this)) agents.Add(this);
            return true;
        }

        internal static void TickAll(float dt)
        {
            agents.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in agents.ToList())
            {
                if (!a.hasPath || !a.isActiveAndEnabled) continue;
                if ((a.destination - a.transform.position).sqrMagnitude == 0) continue;
                // Moves in a straight line at a constant 3.5 units per second, unlike Unity's
                // agent, which follows a navmesh path with a settable speed and acceleration.
                Vector3 step = Vector3.MoveTowards(a.transform.position, a.destination, Speed * dt) - a.transform.position;
                a.transform.position += step;
                if (step.x * step.x + step.z * step.z > 1e-8f) a.transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0, step.z));
            }
        }
        internal static void Clear() => agents.Clear();
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only so that the game's "using UnityEngine.Rendering;" resolves.</summary>
    public enum ShadowCastingMode { }
}
