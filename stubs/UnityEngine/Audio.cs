// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioClip. Sound is a device, so this only records and
// prints what plays, when and how loud.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float level = 1f;

        /// <summary>Every start of a sound: "time source clip volume" lines, for a reader of what played.</summary>
        public static readonly List<string> Played = new List<string>();

        public float volume { get { return level; } set { level = Mathf.Clamp(value, 0f, 1f); } }
        public bool loop { get; set; }
        public AudioClip clip { get; set; }
        public float spatialBlend { get; set; }
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>As in the engine, an enabled source that plays on awake starts its clip.</summary>
        void OnEnable() { if (playOnAwake && clip != null) Play(); }

        void OnDisable() { isPlaying = false; }

        void Record(string what, AudioClip sound, float delay, float scale)
        {
            if (!enabled || sound == null) return;
            var line = string.Format("t={0:F2} {1} {2} {3} volume {4:F2}{5}", Time.time, what, sound.name, GetInstanceID(), level * scale,
                delay > 0 ? string.Format(" after {0:F2}s", delay) : string.Empty);
            Played.Add(line);
            Console.WriteLine("[Audio] " + line);
        }

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            Record("Play", clip, delay, 1);
            isPlaying = enabled && clip != null;
        }

        public void PlayOneShot(AudioClip sound, float volumeScale = 1f) { Record("PlayOneShot", sound, 0, volumeScale); }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("[Audio] t={0:F2} Stop {1}", Time.time, clip.name);
            isPlaying = false;
        }
    }
}
