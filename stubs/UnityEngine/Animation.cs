// Stand-in for UnityEngine.Animation (Unity engine): named clips that play over game time and fire their events by SendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; }

        public void AddEvent(AnimationEvent e)
        {
            int i = events.FindLastIndex(x => x.time <= e.time);
            events.Insert(i + 1, e);
        }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        internal bool fresh;
        internal int version;

        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }

        public float length
        {
            get { return clip.length; }
        }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            // Every other state is stopped, because states here have no layers; Unity's Play in
            // its default mode stops only the states in the same layer.
            foreach (AnimationState other in states)
            {
                if (other != state)
                {
                    Stop(other);
                }
            }
            if (!state.playing)
            {
                state.playing = true;
                state.fresh = true;
                state.time = 0f;
                state.version++;
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                Stop(state);
            }
        }

        private static void Stop(AnimationState state)
        {
            state.playing = false;
            state.time = 0f;
            state.version++;
        }

        // One frame: the playing clips move on by dt * speed; events crossed fire; a clip that reaches its end stops.
        internal void Advance(float dt)
        {
            foreach (AnimationState state in states.ToArray())
            {
                if (!state.playing)
                {
                    continue;
                }
                float from = state.time;
                float to = from + dt * state.speed;
                bool fresh = state.fresh;
                bool end = to >= state.clip.length;
                int version = state.version;
                state.fresh = false;
                state.time = end ? state.clip.length : to;
                foreach (AnimationEvent e in state.clip.events.ToArray())
                {
                    if ((e.time > from || (fresh && e.time >= from)) && e.time <= state.time)
                    {
                        gameObject.SendMessage(e.functionName, string.IsNullOrEmpty(e.stringParameter) ? null : e.stringParameter);
                        if (destroyed || state.version != version)
                        {
                            break;
                        }
                    }
                }
                if (end && state.version == version)
                {
                    Stop(state);
                }
            }
        }

        internal override void AfterClone(Component original)
        {
            states = new List<AnimationState>();
            foreach (AnimationState s in ((Animation)original).states)
            {
                states.Add(new AnimationState { clip = s.clip, name = s.name, speed = s.speed });
            }
        }
    }
}
