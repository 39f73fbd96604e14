// Stand-in for UnityEngine (Unity's engine): AudioSource and AudioClip keep their state; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        bool m_Playing;
        double m_Start;

        // Playing from Play until Stop, or until its clip's length has passed unless looping.
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Engine.Now < m_Start + clip.length); }
        }
        public void Play() { m_Playing = true; m_Start = Engine.Now; }
        public void Stop() { m_Playing = false; }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            base.CopyFrom(src, map);
            var a = (AudioSource)src;
            clip = a.clip;
            mute = a.mute;
            loop = a.loop;
        }
    }
}
