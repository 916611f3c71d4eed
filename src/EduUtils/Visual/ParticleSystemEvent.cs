using System;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A particle effect that reports when it is done.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public event Action<ParticleSystemEvent> ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }
}
