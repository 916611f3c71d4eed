// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles; alive for main.duration after Play.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_Duration = 1f;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;
        private float m_RateOverTime = 10f;

        private bool playing;
        private float startTime;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>True from Play until duration has passed (always while looping) or Stop.</summary>
        public bool isPlaying
        {
            get { return playing && (m_Loop || Time.time < startTime + m_Duration); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        /// <summary>Called by the engine when the system's object becomes active (or it is added to an active one).</summary>
        internal void OnBecameActive()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        /// <summary>Playing, or (withChildren) a child system is.</summary>
        public bool IsAlive(bool withChildren = true)
        {
            if (isPlaying)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (!ReferenceEquals(child, this) && child.isPlaying)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>A view of the system's main settings (a copy still writes to the system, as in Unity).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }

            public bool loop
            {
                get { return system.m_Loop; }
                set { system.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return system.m_PlayOnAwake; }
                set { system.m_PlayOnAwake = value; }
            }
        }

        /// <summary>A view of the system's emission settings (a copy still writes to the system).</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return new MinMaxCurve(system.m_RateOverTime); }
                set { system.m_RateOverTime = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }
    }
}
