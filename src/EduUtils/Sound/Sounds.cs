namespace EduUtils.Sound
{
    /// <summary>
    /// Names of the layers every SoundManager has.
    /// </summary>
    public static class Sounds
    {
        public const string SFX = "SFX";
        public const string VOICE = "VOICE";
    }
}
