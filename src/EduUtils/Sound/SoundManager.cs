using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// Plays the game's clips through AudioSources on a GameObject of its own. Games call reset()
    /// first so sounds of the previous game are not reused.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly SoundLayer[] layers = { new SoundLayer(Sounds.SFX), new SoundLayer(Sounds.VOICE) };
        private readonly List<AudibleSound> sounds = new List<AudibleSound>();
        private GameObject host;

        private SoundManager()
        {
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = new SoundManager();
            return instance;
        }

        /// <summary>
        /// Drops the instance with its sounds and stops what it plays. Safe with no instance.
        /// </summary>
        public static void reset()
        {
            if (instance == null)
                return;
            if (instance.host != null)
                Object.Destroy(instance.host);
            instance = null;
        }

        public SoundLayer getLayerByName(string layerName)
        {
            foreach (SoundLayer layer in layers)
            {
                if (layer.Name == layerName)
                    return layer;
            }
            return null;
        }

        public SoundClip addSound(AudioClip clip, string layerName = Sounds.SFX)
        {
            return new SoundClip(clip);
        }

        public SoundClip[] addSounds(AudioClip[] clips, SoundLayer layer)
        {
            return System.Array.ConvertAll(clips, clip => new SoundClip(clip));
        }

        /// <summary>
        /// Plays the clip and returns the sound playing it. An idle sound of the same clip is
        /// reused, so a handle never plays another clip.
        /// </summary>
        public AudibleSound Play(SoundClip soundClip)
        {
            if (host == null)
            {
                // First use, or a scene change destroyed the old host with its sources.
                host = new GameObject("SoundManager");
                sounds.Clear();
            }

            AudibleSound sound = null;
            foreach (AudibleSound s in sounds)
            {
                if (s.SoundClip == soundClip && !s.isPlaying)
                {
                    sound = s;
                    break;
                }
            }
            if (sound == null)
            {
                sound = new AudibleSound(soundClip, host.AddComponent<AudioSource>());
                sounds.Add(sound);
            }
            sound.Play();
            return sound;
        }
    }
}
