namespace LuftTragen.Managers.Options
{
    class Sound
    {
        private OptionManager optionManager;

        public Sound(OptionManager optionManager)
        {
            this.optionManager = optionManager;
        }
        /// <summary>
        /// Mutes the music: keeps its volume in oldMusicVolume, or brings it back when unmuted
        /// </summary>
        public void MuteMusic()
        {
            mute("muteMusic", optionManager.muteMusic, ref optionManager.musicVolume, ref optionManager.oldMusicVolume);
        }
        /// <summary>
        /// Mutes the sound effects: keeps their volume in oldSoundVolume, or brings it back when unmuted
        /// </summary>
        public void MuteSound()
        {
            mute("muteSound", optionManager.muteSound, ref optionManager.soundVolume, ref optionManager.oldSoundVolume);
        }
        /// <summary>
        /// Saves the flag when it differs from the saved one, else it's only the first read of the file
        /// </summary>
        private void mute(string flag, bool muted, ref float volume, ref float oldVolume)
        {
            // If the saved flag already matches, nothing has changed; returning here also keeps a
            // second mute from copying the zeroed volume into oldVolume.
            if (optionManager.options["sound"][flag] == muted.ToString().ToLower())
            {
                return;
            }
            if (muted == true)
            {
                // Keep the volume before zeroing it, so unmuting can restore it.
                oldVolume = volume;
                volume = 0;
            }
            else
            {
                volume = oldVolume;
            }
            // Stored as "true" or "false", the form the check above compares with.
            optionManager.options["sound"][flag] = muted.ToString().ToLower();
            optionManager.Save();
        }
    }
}
