/*
 * xUnit tests for the options screen and for the game honouring saved settings. Each test drives a
 * Session by clicks and key presses, then checks Bin\setting.ini, the OptionManager or OptionState
 * fields, or the graphics device. Session.Settings builds the settings lines a session starts
 * from, with music, sound and mute values where given, and Restart shows that saved values come
 * back on a fresh start. Saved reads one value from the file, and Options reaches the option
 * screen's manager.
 */
using System.IO;
using LuftTragen.Managers;
using LuftTragen.States;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LuftTragen.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Returns the text after "key=" on the first line that starts with it, or null if none
        /// does; the file's sections are not told apart.
        /// </summary>
        static string Saved(string key)
        {
            foreach (string line in File.ReadAllLines("Bin\\setting.ini"))
            {
                if (line.StartsWith(key + "="))
                {
                    return line.Substring(key.Length + 1);
                }
            }
            return null;
        }

        static OptionManager Options(Session session)
        {
            // Fails the test unless the current state is OptionState, then returns its private
            // option field.
            return Session.Get<OptionManager>(Assert.IsType<OptionState>(session.State), "option");
        }

        [Fact]
        public void FullscreenIsSavedAndAppliedAtTheNextStart()
        {
            using (Session session = new Session(Session.Settings()))
            {
                // Opens options from the menu, whose options button top is at y 300.
                session.Click(640, 330);
                session.Click(220, 100);
                session.Frames(1);
                Assert.Equal("true", Saved("fullscreen"));
                Assert.True(session.Game.GraphicsDevice.PresentationParameters.IsFullScreen);

                session.Restart();
                // Checked before any click, so the fullscreen flag was applied while the menu
                // loaded.
                Assert.True(session.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
                session.Click(640, 330);
                session.Click(300, 110);
                session.Frames(1);
                Assert.Equal("false", Saved("fullscreen"));
                Assert.False(session.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
                session.Click(300, 420);
                session.Frames(1);
                Assert.IsType<MenuState>(session.State);
            }
        }

        [Fact]
        public void MutingKeepsTheVolumeAndUnmutingBringsItBack()
        {
            using (Session session = new Session(Session.Settings(music: 0.7f, sound: 0.4f)))
            {
                session.Click(640, 330);
                session.Click(220, 175);
                session.Click(220, 250);
                session.Frames(1);
                Assert.Equal("true", Saved("muteMusic"));
                Assert.Equal("true", Saved("muteSound"));
                // Muting sets the saved volume to 0 while Sound.mute keeps the old value in
                // oldMusicVolume or oldSoundVolume.
                Assert.Equal(0f, float.Parse(Saved("musicVolume")));
                Assert.Equal(0f, float.Parse(Saved("soundVolume")));
                // howMenyFilled counts music volume in tenths, so 0 here and 7 for 0.7 below.
                Assert.Equal(0, Session.Get<int>(session.State, "howMenyFilled"));
                session.Press(Keys.Escape);
                Assert.IsType<MenuState>(session.State);

                session.Restart();
                session.Click(640, 330);
                OptionManager option = Options(session);
                // The flags read back after Restart must be true, or Sound.mute would see the
                // saved flag differ from the current one.
                Assert.True(option.muteMusic);
                Assert.True(option.muteSound);
                session.Click(220, 175);
                session.Click(220, 250);
                session.Frames(1);
                Assert.Equal("false", Saved("muteMusic"));
                Assert.Equal("false", Saved("muteSound"));
                // Unmuting after the restart brings back 0.7 and 0.4, so the volumes before muting
                // survive the restart.
                Assert.Equal(0.7f, float.Parse(Saved("musicVolume")));
                Assert.Equal(0.4f, float.Parse(Saved("soundVolume")));
                Assert.Equal(7, Session.Get<int>(session.State, "howMenyFilled"));
                // howMenyFilledEffect counts sound effect volume in tenths: 0.4 gives 4.
                Assert.Equal(4, Session.Get<int>(session.State, "howMenyFilledEffect"));
            }
        }

        [Fact]
        public void VolumesStepInTenthsBetweenSilentAndFull()
        {
            using (Session session = new Session(Session.Settings(music: 0.8f, sound: 0.3f)))
            {
                session.Click(640, 330);
                // Four steps each way: music goes from 0.8 and stops at 10 tenths instead of 12,
                // sound goes from 0.3 and stops at 0 instead of -1.
                for (int i = 0; i < 4; i++)
                {
                    session.Click(950, 540);
                    session.Click(150, 620);
                }
                session.Frames(1);
                Assert.Equal(10, Session.Get<int>(session.State, "howMenyFilled"));
                Assert.Equal(0, Session.Get<int>(session.State, "howMenyFilledEffect"));
                // Full and silent are saved as "1" and "0".
                Assert.Equal("1", Saved("musicVolume"));
                Assert.Equal("0", Saved("soundVolume"));

                for (int i = 0; i < 3; i++)
                {
                    session.Click(950, 620);
                    session.Click(150, 540);
                }
                session.Frames(1);
                // Three steps back from the limits: 10 - 3 = 7 for music and 0 + 3 = 3 for
                // effects.
                Assert.Equal(7, Session.Get<int>(session.State, "howMenyFilled"));
                Assert.Equal(3, Session.Get<int>(session.State, "howMenyFilledEffect"));
            }
        }

        [Fact]
        public void TheGamePlaysAtTheSavedVolumesAndMutes()
        {
            using (Session session = new Session(Session.Settings(music: 0.6f, sound: 0.3f)))
            {
                SoundManager sound = Session.Get<SoundManager>(session.StartGame(), "soundManager");
                // Compared to three decimal places, since the volume is a float.
                Assert.Equal(0.6f, sound.volume, 3);
                Assert.Equal(0.3f, sound.effectVolume, 3);
                Assert.True(sound.isMusicPlaying());

                // Rewriting the file between sessions checks that muted and zero settings reach
                // the SoundManager at the next start.
                File.WriteAllLines("Bin\\setting.ini", Session.Settings(music: 0, sound: 0, muteMusic: true, muteSound: true));
                session.Restart();
                sound = Session.Get<SoundManager>(session.StartGame(), "soundManager");
                Assert.Equal(0f, sound.volume);
                Assert.Equal(0f, sound.effectVolume);
            }
        }

        [Fact]
        public void ThePauseMenuOpensTheOptions()
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.StartGame();
                session.Press(Keys.Escape);
                // This click lands on the pause menu's options entry; Options then fails unless
                // the screen is OptionState.
                session.Click(600, 405);
                session.Frames(1);
                Options(session);
                session.Click(220, 175);
                session.Frames(1);
                // Muting from here is saved the same way as from the main menu's options.
                Assert.Equal("true", Saved("muteMusic"));
            }
        }
    }
}
