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
            if (optionManager.options["sound"]["muteMusic"] == "false")
            {
                if (optionManager.muteMusic == true)
                {
                    optionManager.options["sound"]["muteMusic"] = "true";
                    optionManager.oldMusicVolume = optionManager.musicVolume;
                    optionManager.musicVolume = 0;
                    optionManager.Save();
                }
            }
            if (optionManager.options["sound"]["muteMusic"] == "true")
            {
                if (optionManager.muteMusic == false)
                {
                    optionManager.options["sound"]["muteMusic"] = "false";
                    optionManager.musicVolume = optionManager.oldMusicVolume;
                    optionManager.Save();
                }
            }
        }
        /// <summary>
        /// Mutes the sound effects: keeps their volume in oldSoundVolume, or brings it back when unmuted
        /// </summary>
        public void MuteSound()
        {
            if (optionManager.options["sound"]["muteSound"] == "false")
            {
                if (optionManager.muteSound == true)
                {
                    optionManager.options["sound"]["muteSound"] = "true";
                    optionManager.oldSoundVolume = optionManager.soundVolume;
                    optionManager.soundVolume = 0;
                    optionManager.Save();
                }
            }
            if (optionManager.options["sound"]["muteSound"] == "true")
            {
                if (optionManager.muteSound == false)
                {
                    optionManager.options["sound"]["muteSound"] = "false";
                    optionManager.soundVolume = optionManager.oldSoundVolume;
                    optionManager.Save();
                }
            }
        }
    }
}
