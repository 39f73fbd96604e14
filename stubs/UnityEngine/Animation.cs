// Stand-in for UnityEngine (Unity's engine): legacy Animation with named clips of a given length whose events call
// methods on the GameObject as the playing clip passes them. Nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter = "";
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        /// <summary>
        /// Length is settable here, while Unity's AnimationClip.length is read-only and comes from
        /// the clip's curves.
        /// </summary>
        public float length { get; set; }
        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events.Clear(); m_Events.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public class AnimationState
    {
        internal float m_LastTime = float.NegativeInfinity;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        AnimationClip m_Clip;
        bool m_Live, m_AutoPending;
        public bool playAutomatically = true;

        // The default clip; setting it also adds it under its own name.
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; if (value != null && this[value.name] == null) AddClip(value, value.name); }
        }
        public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
        public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_States.RemoveAll(s => s.name == newName);
            m_States.Add(new AnimationState { clip = clip, name = newName });
        }
        public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }

        public bool Play() { return m_Clip != null && Play(m_Clip.name); }
        // Stops the others; an animation already playing is not rewound.
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                Host.Print("warning", "The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_AutoPending = false;
            foreach (var s in m_States) if (s != state) Reset(s);
            if (!state.enabled) { Reset(state); state.enabled = true; }
            return true;
        }
        public void Stop() { foreach (var s in m_States) Reset(s); }
        public void Stop(string name) { var s = this[name]; if (s != null) Reset(s); }
        static void Reset(AnimationState s) { s.enabled = false; s.time = 0f; s.m_LastTime = float.NegativeInfinity; }

        // The default clip plays when the animation first runs after its object becomes active.
        internal override void UpdateState()
        {
            bool live = !m_Dying && m_GameObject.m_InScene && enabled && m_GameObject.activeInHierarchy;
            if (live && !m_Live) m_AutoPending = true;
            m_Live = live;
        }

        internal void Tick(float dt)
        {
            if (m_AutoPending) { m_AutoPending = false; if (playAutomatically) Play(); }
            foreach (var s in m_States.ToArray())
            {
                if (!s.enabled) continue;
                float from = s.m_LastTime, to = s.time + dt;
                s.time = s.m_LastTime = to;
                if (s.clip != null)
                    foreach (var e in s.clip.events)
                    {
                        if (e.time <= from || e.time > to) continue;
                        if (!Callbacks.SendToObject(m_GameObject, e.functionName, e))
                            Host.Print("error", "AnimationEvent '" + e.functionName + "' on animation '" + s.name + "' has no receiver!");
                        if (!s.enabled || m_Dying) break;
                    }
                // Every clip stops and rewinds at its end because there is no wrap mode here, so a
                // clip that would loop in Unity plays only once.
                if (s.enabled && s.time >= s.length) Reset(s);
            }
        }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            var a = (Animation)src;
            foreach (var s in a.m_States) AddClip(s.clip, s.name);
            m_Clip = a.m_Clip;
            playAutomatically = a.playAutomatically;
        }
    }
}
