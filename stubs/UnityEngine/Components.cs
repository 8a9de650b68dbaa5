// Stand-in for Unity's built-in components: Camera, Collider/BoxCollider, AudioSource, Animation, ParticleSystem.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// This has no setter, so it stays 0, while Unity gives the clip's duration in seconds; at
        /// 0, isPlaying turns false as soon as a clip without loop is played.
        /// </summary>
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// Without a sound device a clip "plays" for its length (looping clips until stopped).
        public bool isPlaying { get { return playing && clip != null && (loop || time < clip.length); } }
        /// <summary>
        /// This counts real seconds since Play and keeps growing past the clip's end even when
        /// looping, while Unity's time is the playback position within the clip.
        /// </summary>
        public float time { get { return playing ? Time.realtimeSinceStartup - startTime : 0f; } }
        float startTime;
        public void Play() { if (clip == null) return; playing = true; startTime = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; }
        public float pan { get; set; }
        public float panLevel { get; set; } = 1f;
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        public float length { get; }
        public WrapMode wrapMode { get; }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// Legacy animation: clips by name; a played clip runs for its length on the frame clock.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> queue = new List<AnimationState>();
        /// <summary>
        /// This has no setter, so it stays null and Play() with no name returns false; Unity plays
        /// the object's default clip.
        /// </summary>
        public AnimationClip clip { get; }
        public WrapMode wrapMode { get; }
        public AnimationState this[string name] { get { states.TryGetValue(name, out AnimationState s); return s; } }

        public void AddClip(AnimationClip c, string newName)
        {
            states[newName] = new AnimationState { clip = c, wrapMode = c.wrapMode };
        }

        AnimationState Find(string n)
        {
            if (n == null && clip != null) n = clip.name;
            if (n != null && !states.ContainsKey(n) && clip != null && clip.name == n) AddClip(clip, n);
            return n != null && states.TryGetValue(n, out AnimationState s) ? s : null;
        }
        public bool Play() { return Play(null, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = Find(animation);
            if (s == null) return false;
            foreach (AnimationState o in states.Values) if (o != s) o.enabled = false;
            queue.Clear();
            s.time = 0; s.enabled = true;
            return true;
        }
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState s = Find(animation);
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) { Play(animation, mode); return s; }
            this.queue.Add(s);
            return s;
        }
        /// Without blending a cross-fade is a switch to the clip; the fade time does not change what plays.
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(animation, queue, mode); }
        public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.enabled = false; s.time = 0; } }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }

        void Update()
        {
            foreach (AnimationState s in new List<AnimationState>(states.Values))
            {
                if (!s.enabled) continue;
                s.time += Time.deltaTime * s.speed;
                WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (s.time >= s.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever)
                {
                    s.enabled = false;
                    if (queue.Count > 0) { AnimationState n = queue[0]; queue.RemoveAt(0); n.time = 0; n.enabled = true; }
                }
            }
        }
    }

    public class ParticleSystem : Component { }
}
