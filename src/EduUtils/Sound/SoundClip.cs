using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A clip registered with the SoundManager, in its layer.
    /// </summary>
    public class SoundClip
    {
        public AudioClip Clip { get; private set; }
        public SoundLayer Layer { get; private set; }

        public SoundClip(AudioClip clip, SoundLayer layer)
        {
            Clip = clip;
            Layer = layer;
        }
    }
}
