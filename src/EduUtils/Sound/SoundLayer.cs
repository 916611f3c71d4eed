namespace EduUtils.Sound
{
    /// <summary>
    /// A layer of sounds, found by name (Sounds.SFX, Sounds.VOICE).
    /// </summary>
    public class SoundLayer
    {
        public string Name { get; private set; }

        public SoundLayer(string name)
        {
            Name = name;
        }
    }
}
