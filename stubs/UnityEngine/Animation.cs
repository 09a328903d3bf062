// Stand-in for the Unity engine (UnityEngine): Animation and AnimationState (named states whose time the scripts scrub).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        internal Animation owner;
        public string name;
        public float time;
        public float speed = 1f;
        public float length;
        public bool enabled;
        public float weight;

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        internal AnimationState CopyFor(Animation a)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.owner = a;
            return s;
        }
    }

    /// <summary>Holds named states; nothing advances them by itself (the scripts set speed 0 and write time).</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();   // replaced, never changed in place

        // A copied component (Instantiate) may still share the original's states: it gets its own copies.
        List<AnimationState> States
        {
            get
            {
                if (states.Count > 0 && !ReferenceEquals(states[0].owner, this))
                    states = states.ConvertAll(s => s.CopyFor(this));
                return states;
            }
        }

        /// <summary>Host helper (the editor's clip list): adds or replaces a state with that name and clip length.</summary>
        public AnimationState AddState(string name, float length)
        {
            List<AnimationState> list = new List<AnimationState>(States);
            list.RemoveAll(s => s.name == name);
            AnimationState state = new AnimationState { owner = this, name = name, length = length };
            list.Add(state);
            states = list;
            return state;
        }

        public AnimationState this[string name]
        {
            get { return States.Find(s => s.name == name); }
        }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }
    }
}
