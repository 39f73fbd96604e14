// Stand-in for UnityEngine (Unity's engine): ParticleSystem and the legacy ParticleEmitter keep their state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>
        /// This starts false and stays false until Play is called, unlike Unity, where a system set
        /// to play on awake starts by itself.
        /// </summary>
        bool m_Playing;
        public bool isPlaying { get { return m_Playing; } }
        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map) { m_Playing = ((ParticleSystem)src).m_Playing; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float maxEnergy = 3f;

        internal override void CopyFrom(Component src, Dictionary<Object, Object> map)
        {
            var e = (ParticleEmitter)src;
            emit = e.emit;
            maxEnergy = e.maxEnergy;
        }
    }
}
