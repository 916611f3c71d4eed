using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// One playing instance of a SoundClip. It keeps its own AudioSource, so it always plays
    /// and reports the same clip.
    /// </summary>
    public class AudibleSound
    {
        private readonly AudioSource source;

        public SoundClip SoundClip { get; private set; }

        public AudibleSound(SoundClip soundClip, AudioSource source)
        {
            SoundClip = soundClip;
            this.source = source;
            source.clip = soundClip.Clip;
        }

        /// <summary>
        /// False once the clip has ended, was stopped, or its AudioSource is gone.
        /// </summary>
        public bool isPlaying
        {
            get { return source != null && source.isPlaying; }
        }

        public void Play()
        {
            if (source != null)
                source.Play();
        }

        public void Stop()
        {
            if (source != null)
                source.Stop();
        }
    }
}
