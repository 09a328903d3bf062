// Stand-in for the Unity engine (UnityEngine): Animation and AnimationState (named states whose time the scripts scrub).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float time;
        public float speed = 1f;
        public float length;
    }

    /// <summary>Holds named states; nothing advances them by itself (the scripts set speed 0 and write time).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();   // Instantiate gives a copy its own states

        /// <summary>Host helper (the editor's clip list): adds or replaces a state with that name and clip length.</summary>
        public AnimationState AddState(string name, float length)
        {
            states.RemoveAll(s => s.name == name);
            AnimationState state = new AnimationState { name = name, length = length };
            states.Add(state);
            return state;
        }

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
