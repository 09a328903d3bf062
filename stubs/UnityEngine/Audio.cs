// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource (Play prints the clip and volume; plays for the clip's length).
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        bool playing;
        float startTime;

        /// <summary>True from Play for the clip's length, or for good when looping.</summary>
        public bool isPlaying
        {
            get { return playing && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            Console.WriteLine("Sound: " + clip.name + " volume " + volume.ToString("0.00", CultureInfo.InvariantCulture) + (loop ? " loop" : ""));
        }
    }
}
