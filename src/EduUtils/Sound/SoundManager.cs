using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// Holds the game's clips by layer and plays them through AudioSources on a GameObject
    /// of its own. Games call reset() first so clips of the previous game are not reused.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        private readonly List<SoundLayer> layers = new List<SoundLayer>();
        private readonly List<AudibleSound> sounds = new List<AudibleSound>();
        private GameObject host;

        private SoundManager()
        {
            layers.Add(new SoundLayer(Sounds.SFX));
            layers.Add(new SoundLayer(Sounds.VOICE));
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
                instance = new SoundManager();
            return instance;
        }

        /// <summary>
        /// Drops the instance with its clips and stops what it plays. Safe with no instance.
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
            SoundLayer layer = getLayerByName(layerName);
            if (layer == null)
            {
                layer = new SoundLayer(layerName);
                layers.Add(layer);
            }
            return addSound(clip, layer);
        }

        private SoundClip addSound(AudioClip clip, SoundLayer layer)
        {
            SoundClip soundClip = new SoundClip(clip, layer);
            layer.Clips.Add(soundClip);
            return soundClip;
        }

        public SoundClip[] addSounds(AudioClip[] clips, SoundLayer layer)
        {
            SoundClip[] result = new SoundClip[clips.Length];
            for (int i = 0; i < clips.Length; i++)
            {
                result[i] = addSound(clips[i], layer);
            }
            return result;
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
