// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (Play prints the clip and volume; plays for the clip's length).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples;
        public int frequency;
        public int channels = 1;

        /// <summary>Seconds: samples / frequency.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.samples = lengthSamples;
            c.channels = channels;
            c.frequency = frequency;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public bool playOnAwake = true;
        public bool mute;
        float m_Volume = 1f;
        bool playing;
        float startTime;

        public float volume { get { return m_Volume; } set { m_Volume = Math.Max(0f, Math.Min(1f, value)); } }

        /// <summary>True from Play for the clip's length, or until Stop/Pause when looping.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startTime = Time.time;
            Console.WriteLine("Sound: " + clip.name + " volume " + volume.ToString("0.00", CultureInfo.InvariantCulture) + (loop ? " loop" : ""));
        }

        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }
}
