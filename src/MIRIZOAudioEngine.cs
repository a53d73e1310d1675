using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace DorroRix
{
    /// <summary>
    /// Plays sound effects from Content/Sounds and loops one music track from Content/Music, both
    /// plain PCM .wav files, at the volumes in CurrentData (0 to 10).
    /// </summary>
    public class MIRIZOAudioEngine
    {
        private static MIRIZOAudioEngine instance = null;

        /// <summary>
        /// Each file is read once, on its first use.
        /// </summary>
        private Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();

        private SoundEffectInstance music = null;
        private string musicName = null;

        private MIRIZOAudioEngine() { }

        public static MIRIZOAudioEngine GetInstance()
        {
            if (instance == null)
            {
                instance = new MIRIZOAudioEngine();
            }
            return instance;
        }

        private SoundEffect getSound(string path)
        {
            if (!sounds.ContainsKey(path))
            {
                using (System.IO.Stream stream = TitleContainer.OpenStream(path))
                {
                    sounds[path] = SoundEffect.FromStream(stream);
                }
            }
            return sounds[path];
        }

        public void PlaySound(string name)
        {
            getSound("Content/Sounds/" + name + ".wav").Play(Game1.CurrentData.SFXVolume / 10f, 0f, 0f);
        }

        /// <summary>
        /// Starts looping the track, or keeps the one already playing when asked for it again;
        /// null stops the music. Either way the current music volume is applied.
        /// </summary>
        public void PlayMusic(string name)
        {
            if (name != musicName)
            {
                if (music != null)
                {
                    music.Stop();
                    music = null;
                }
                musicName = name;
                if (name != null)
                {
                    music = getSound("Content/Music/" + name + ".wav").CreateInstance();
                    music.IsLooped = true;
                }
            }
            if (music != null)
            {
                music.Volume = Game1.CurrentData.MusicVolume / 10f;
                if (music.State != SoundState.Playing)
                {
                    music.Play();
                }
            }
        }
    }
}
