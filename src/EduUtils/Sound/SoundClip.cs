using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A clip registered with the SoundManager.
    /// </summary>
    public class SoundClip
    {
        public AudioClip Clip { get; private set; }

        public SoundClip(AudioClip clip)
        {
            Clip = clip;
        }
    }
}
