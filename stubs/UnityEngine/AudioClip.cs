// Stand-in for the Unity engine (UnityEngine.AudioClip): a named sound with a length, no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float clipLength;

        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length { get { return clipLength; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
