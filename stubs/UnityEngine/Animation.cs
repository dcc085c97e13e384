// Stand-in of UnityEngine.Animation, AnimationState, Animator and AnimatorStateInfo: they keep the
// values set on them; no clip is packed here, so nothing plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// Unity returns null for a name with no clip; this stub makes and keeps a state for any
        /// name, so speed and time set on it stay.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state))
                    m_states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public bool isPlaying
        {
            get { return false; }
        }

        public bool Play()
        {
            return false;
        }

        public bool Play(string animation)
        {
            return false;
        }

        public bool IsPlaying(string name)
        {
            return false;
        }

        public void CrossFade(string animation)
        {
        }

        public void CrossFade(string animation, float fadeLength)
        {
        }

        /// <summary>
        /// Unity hands back a new queued copy of the state; this stub returns the named state
        /// itself.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            return this[animation];
        }

        public void Stop()
        {
        }

        internal override Component CloneComponent(GameObject owner)
        {
            Animation copy = (Animation)base.CloneComponent(owner);
            copy.m_states.Clear();
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name)
        {
            return m_name == name;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> m_integers = new Dictionary<string, int>();

        public float speed = 1f;

        public void SetInteger(string name, int value)
        {
            m_integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_integers.TryGetValue(name, out value) ? value : 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }
}
