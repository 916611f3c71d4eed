using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Raises ParticleSystemDone once its ParticleSystem (on it or a child) has no particle alive,
    /// then destroys its GameObject. It never raises in the frame it was instantiated, so handlers
    /// added right after Instantiate are called. With no ParticleSystem the effect counts as ended.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private bool firstFrameSeen;

        private void Update()
        {
            if (!firstFrameSeen)
            {
                firstFrameSeen = true;
                return;
            }

            // IsAlive() also counts the system's child systems.
            ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
            if (ps != null && ps.IsAlive())
                return;

            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
