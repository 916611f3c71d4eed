using System;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Constant speed: moving <see cref="distance"/> units takes <see cref="time"/> seconds.
    /// </summary>
    [Serializable]
    public class TimeCalculator
    {
        public float distance;
        public float time;

        public TimeCalculator(float distance, float time)
        {
            this.distance = distance;
            this.time = time;
        }

        /// <summary>
        /// Seconds needed to go from <paramref name="from"/> to <paramref name="to"/>.
        /// </summary>
        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) / distance * time;
        }
    }
}
