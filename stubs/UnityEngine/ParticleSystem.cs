// Stand-in for the Unity engine (UnityEngine.ParticleSystem): no particles; alive for main.duration after Play.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private float m_Duration = 1f;
        private float m_RateOverTime = 10f;

        private bool playing;
        private float startTime;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>True from Play until duration has passed or Stop.</summary>
        public bool isPlaying
        {
            get { return playing && Time.time < startTime + m_Duration; }
        }

        /// <summary>Also called by the engine when the system's object becomes active (play on awake).</summary>
        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public void Clear()
        {
        }

        /// <summary>Playing, or a child system is.</summary>
        public bool IsAlive()
        {
            if (isPlaying)
            {
                return true;
            }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (ps.isPlaying)
                {
                    return true;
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
                get { return system.m_RateOverTime; }
                set { system.m_RateOverTime = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constant = constant };
            }
        }
    }
}
