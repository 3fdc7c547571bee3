/*
 * Plays music and sound effects through two lists of SoundEffectInstance, and each entry is
 * addressed by the order in which it was added. Initalize copies the music and effect volumes from
 * an OptionManager. The add methods then fill the lists, and the play, stop and volume methods use
 * list indices. Unload stops everything still playing and empties both lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LuftTragen.Managers.Options;

namespace LuftTragen.Managers
{
    class SoundManager
    {
        /// <summary>
        /// Indices into this list follow the order of addMusic calls, and playSound, stopSound and
        /// changeVolumeOnSound use them.
        /// </summary>
        List<SoundEffectInstance> music = new List<SoundEffectInstance>();
        List<SoundEffectInstance> effects = new List<SoundEffectInstance>();

        private OptionManager option;
        /// <summary>
        /// This is copied from the OptionManager at Initalize, so later changes to the
        /// OptionManager don't reach it.
        /// </summary>
        public float volume;
        public float effectVolume;

        public int numberOfSongs;
        public int numberOfSounds;

        public void Initalize()
        {
            // This version builds its own OptionManager, whose constructor creates the settings
            // file if it is absent. Update then reads the volumes. If music is muted, musicVolume
            // is never read and stays at 0 on this fresh instance.
            option = new OptionManager();
            option.Initialize();
            option.Update();
            volume = option.musicVolume;
            effectVolume = option.soundVolume;
        }
        public void Initalize(OptionManager option)
        {
            // This version takes the volumes already held by the given OptionManager and does not
            // read the file.
            this.option = option;
            volume = option.musicVolume;
            effectVolume = option.soundVolume;
        }

        public void addMusic(SoundEffect sound,bool isLooped)
        {
            // Counts grow with every call and return to 0 only in Unload.
            numberOfSongs++;
            SoundEffectInstance instans = sound.CreateInstance();
            instans.IsLooped = isLooped;
            music.Add(instans);
        }

        public void addSound(SoundEffect sound,bool isLooped)
        {
            numberOfSounds++;
            SoundEffectInstance instans = sound.CreateInstance();
            instans.IsLooped = isLooped;
            effects.Add(instans);
        }

        public bool isMusicPlaying()
        {
            foreach (SoundEffectInstance e in music)
            {
                if (e.State == SoundState.Playing)
                {
                    return true;
                }
            }
            return false;
        }
        public void playSound(int index)
        {
            // Playback starts only when the track is not already playing, so calling this every
            // frame won't restart it.
            if (music[index].State != SoundState.Playing)
            {
                music[index].Play();
                music[index].Volume = volume;
            }
        }
        public void playSoundEffect(int index)
        {
            // Unlike playSound, this has no state check before Play.
            effects[index].Play();
            effects[index].Volume = effectVolume;

        }
        public void playInstanceEffect(string assetName, Game game)
        {
            // The asset is loaded and a new instance is made on each call. That instance is kept
            // in neither list, so stopSounds and Unload can't stop it.
            SoundEffect instanceEffect = game.Content.Load<SoundEffect>(assetName);
            SoundEffectInstance instance = instanceEffect.CreateInstance();
            instance.Volume = effectVolume;
            instance.Play();
        }
        public void playInstanceOfSound(string assetName, Game game)
        {
            SoundEffect instanceEffect = game.Content.Load<SoundEffect>(assetName);
            SoundEffectInstance instance = instanceEffect.CreateInstance();
            // This uses the music volume, unlike playInstanceEffect, which uses the effect volume.
            instance.Volume = volume;
            instance.Play();
        }
        public void stopSound(int index)
        {
            music[index].Stop();
        }
        public void stopSounds()
        {
            // Only music is stopped here, not effects.
            foreach (SoundEffectInstance e in music)
            {
                e.Stop();
            }
        }
        private void stopSoundManager()
        {
            //if music not disposed and music is playing
            foreach (SoundEffectInstance e in music)
            {
                // Disposed instances are skipped, and only playing ones are stopped.
                if (e.IsDisposed == false && e.State == SoundState.Playing)
                {
                    e.Stop();
                }
            }
            //same on effects music
            foreach (SoundEffectInstance e in effects)
            {
                if (e.IsDisposed == false && e.State == SoundState.Playing)
                {
                    e.Stop();
                }
            }
         }
        public void changeVolumeOnSound(float newVoulume,int index)
        {
            music[index].Volume = newVoulume;
        }

        //unload everything
        public void Unload()
        {
            // Instances are stopped before the lists are cleared, because they can't be reached
            // afterwards.
            stopSoundManager();
            music.Clear();
            effects.Clear();
            option = null;
            effectVolume=0;
            volume=0;
            numberOfSongs=0;
            numberOfSounds=0;
        }
        
    }
}
