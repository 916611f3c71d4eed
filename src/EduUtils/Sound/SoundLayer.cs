using System.Collections.Generic;

namespace EduUtils.Sound
{
    /// <summary>
    /// A named group of clips (Sounds.SFX, Sounds.VOICE).
    /// </summary>
    public class SoundLayer
    {
        public string Name { get; private set; }
        public List<SoundClip> Clips { get; private set; }

        public SoundLayer(string name)
        {
            Name = name;
            Clips = new List<SoundClip>();
        }
    }
}
