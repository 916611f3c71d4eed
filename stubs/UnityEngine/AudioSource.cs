// Stand-in for the Unity engine (UnityEngine.AudioSource): "plays" a clip for its length; Play is logged in Player.Played.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        private bool started;
        private float startTime;

        /// <summary>True from Play until the clip's length has passed or Stop.</summary>
        public bool isPlaying
        {
            get { return started && clip != null && Time.time < startTime + clip.length; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            started = true;
            startTime = Time.time;
            Player.Played.Add(clip.name);
        }

        public void Stop()
        {
            started = false;
        }
    }
}
