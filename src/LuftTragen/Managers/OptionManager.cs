using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LuftTragen.Managers.Options;

namespace LuftTragen.Managers
{
    /// <summary>
    /// Reads and writes game settings in Bin\setting.ini as [section] headers followed by key=value
    /// lines.
    /// </summary>
    class OptionManager
    {
        //Options
        private Graphics graphicOptions;
        private Sound soundOptions;

        public Dictionary<string, Dictionary<string, string>> options;
        string path = "Bin\\setting.ini";

        public int screenX = 1280;
        public int screenY = 720;
        public float musicVolume;
        public float soundVolume;
        public float oldMusicVolume;
        public float oldSoundVolume;
        public bool fullscreen;

        public bool muteMusic;
        public bool muteSound;
        private int firsttime;
        private bool oldMuteMusic;
        private bool oldMuteSound;

        public OptionManager()
        {
            if (!Directory.Exists("Bin"))
            {
                Directory.CreateDirectory("Bin");
            }
            if (!File.Exists(path))
            {
                // The File.Create handle is disposed before StreamWriter reopens the same path.
                // File.Create holds the file exclusively, so the second open would fail while it
                // is still open.
                using (FileStream s = File.Create(path))
                {

                }
                TextWriter tw = new StreamWriter(path);
                tw.WriteLine("[graphics]");
                tw.WriteLine("fullscreen=true");
                tw.WriteLine("screenX=1280");
                tw.WriteLine("screenY=720");
                tw.WriteLine("[sound]");
                tw.WriteLine("musicVolume=1");
                tw.WriteLine("soundVolume=1");
                // Convert.ToSingle parses with the current culture. "0,2" reads as 0.2 only where
                // the comma is the decimal mark, and elsewhere as a grouped 2.
                tw.WriteLine("oldMusicVolume=0,2");
                tw.WriteLine("oldSoundVolume=0,2");
                tw.WriteLine("muteMusic=false");
                tw.WriteLine("muteSound=false");
                tw.Close();
            }
        }
        /// <summary>
        /// Create a new OptionManager
        /// </summary>
        public void Initialize()
        {
            //Creates a new options
            graphicOptions = new Graphics(this);
            soundOptions = new Sound(this);
            // This overload does not read the file. options stays empty until one of the Update
            // overloads calls readOptions.
            options = new Dictionary<string, Dictionary<string, string>>();

        }
        /// <summary>
        /// Creates a new OptionManager with Graphic Options
        /// </summary>
        /// <param name="graphicsDeviceManager"></param>
        public void Initialize(GraphicsDeviceManager graphicsDeviceManager)
        {
            //Creates a new options
            graphicOptions = new Graphics(this);
            soundOptions = new Sound(this);
            options = new Dictionary<string, Dictionary<string, string>>();

            //read the values from txt
            readOptions();
            //update the values for the options
            Update(graphicsDeviceManager);


        }
        /// <summary>
        /// Reads in values from txt
        /// </summary>
        private void readOptions()
        {
            // Rebuilds options from the file on every call, so in-memory changes not yet saved are
            // discarded.
            TextReader tr = null;
            //if there's something in the options
            if (options != null)
            {
                //clear it out
                options.Clear();
                //and create new
                options = new Dictionary<string, Dictionary<string, string>>();
            }

            //see if it exist
            if (File.Exists(path))
            {
                //create varables
                string line = null;
                string section = null;
                string[] keyvalue;

                // Pairs split at the first '=' or ':', so values may contain either. A pair before
                // any header, a line with no separator, or a repeated key or section throws.
                tr = new StreamReader(path);
                line = tr.ReadLine();
                //if there's something in the txt 
                while (line != null)
                {
                    //if it's not empty
                    if (line != "")
                    {
                        //and starts with [ and ends with ]
                        if (line.StartsWith("[") && line.EndsWith("]"))
                        {
                            //then get the section var
                            section = line.Substring(1, line.Length - 2);
                            //and add that to the dictionary
                            options.Add(section, new Dictionary<string, string>());

                        }
                        else
                        {
                            //if not then split the string line
                            //and create a varables 
                            keyvalue = line.Split(new char[] {'=',':' }, 2);
                            //and add it to the section's dictionary
                            options[section].Add(keyvalue[0], keyvalue[1]);
                        }
                    }
                    //get the next line value
                    line = tr.ReadLine();
                }
                tr.Close();
            }


        }
        /// <summary>
        /// Updates the Graphic stuff for the OptionManager
        /// </summary>
        /// <param name="graphics"></param>
        public void Update(GraphicsDeviceManager graphics)
        {
            //Update the Lines from the txt
            readOptions();
            //if this it the firsttime then update the other values for the options
            if (firsttime == 0)
            {
                //convert the values to dicide if it's booleans, strings etc.
                fullscreen = Convert.ToBoolean(options["graphics"]["fullscreen"]);
                oldMusicVolume = Convert.ToSingle(options["sound"]["oldMusicVolume"]);
                oldSoundVolume = Convert.ToSingle(options["sound"]["oldSoundVolume"]);
                muteMusic = Convert.ToBoolean(options["sound"]["muteMusic"]);
                muteSound = Convert.ToBoolean(options["sound"]["muteSound"]);
                // firsttime only ever increases, so fullscreen, the old volumes and the mute flags
                // load once. Later calls keep their in-memory values.
                firsttime++;
            }
            //only read the volumes when music & sound aren't muted
            if (muteMusic == false)
            {
                // A muted channel keeps its last volume instead of taking the file's value.
                musicVolume = Convert.ToSingle(options["sound"]["musicVolume"]);
            }
            if (muteSound == false)
            {
                soundVolume = Convert.ToSingle(options["sound"]["soundVolume"]);
            }
            //and set the fullscreen value
            graphicOptions.editFullscreen(graphics, fullscreen);
            //if the bool doesn't equal each other
            if (oldMuteMusic != muteMusic)
            {
                //set oldMutemusic to the same as muteMusic
                oldMuteMusic = muteMusic;
                //and let the soundOptions ad the muteMusic() mehotd
                soundOptions.MuteMusic();
            }
            // The old flags start false, so a saved muted state triggers MuteMusic or MuteSound on
            // the first update. After that these fire once per change.
            if (oldMuteSound != muteSound)
            {
                oldMuteSound = muteSound;
                soundOptions.MuteSound();
            }

        }
        /// <summary>
        /// Updates the sound values for the OptionManager
        /// </summary>
        public void Update()
        {
            //same as above the only change is that it doesn't need fullscreen changes from the graphics class
            readOptions();
            // Unlike the other overload, this one re-reads the mute flags from the file on every
            // call.
            muteMusic = Convert.ToBoolean(options["sound"]["muteMusic"]);
            muteSound = Convert.ToBoolean(options["sound"]["muteSound"]);
            if (muteMusic == false)
            {
                musicVolume = Convert.ToSingle(options["sound"]["musicVolume"]);
            }
            if (muteSound == false)
            {
                soundVolume = Convert.ToSingle(options["sound"]["soundVolume"]);
            }

        }
        /// <summary>
        /// Saves the current value from the options
        /// </summary>
        public void Save()
        {
            //put the current values into the options
            options["sound"]["musicVolume"] = musicVolume.ToString();
            options["sound"]["soundVolume"] = soundVolume.ToString();
            options["sound"]["oldMusicVolume"] = oldMusicVolume.ToString();
            options["sound"]["oldSoundVolume"] = oldSoundVolume.ToString();

            // Overwrites the whole file in dictionary order. Only the four volume keys above come
            // from fields; fullscreen, screen size and mute flags are written as last read.
            // ToString uses the current culture, matching how the values are parsed.
            TextWriter tw = new StreamWriter(path);
            foreach (KeyValuePair<string, Dictionary<string, string>> sections in options)
            {
               tw.WriteLine("["+sections.Key + "]");

               foreach (KeyValuePair<string, string> option in sections.Value)
                {
                    tw.WriteLine(option.Key+"="+option.Value);
                }
            }
            tw.Close();
        }

    }
}
