/*
 * Runs the options screen: it shows and edits fullscreen, music mute, sound mute and the two
 * volume levels held in an OptionManager. Initialize creates the OptionManager and sets every
 * screen position. LoadContent then builds the buttons at those positions, so Initialize must run
 * first. Each frame, Update refreshes the options, reads the mouse and keyboard, and turns clicks
 * into flag toggles or volume steps of 0.1, saving after each volume change. It also converts both
 * volumes into bar fill counts, which Draw reads to pick a bar image. Escape or the back button
 * requests a switch to "menuState".
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Misc;
using LuftTragen.Managers;

namespace LuftTragen.States
{
    /// <summary>
    /// Update returns true once a change to "menuState" has been requested, and nextState names the
    /// target.
    /// </summary>
    class OptionState : State
    {
        /// <summary>
        /// The four full-screen layers and the cursor that Draw stacks in a fixed order.
        /// </summary>
        Texture2D background, backgroundDark,cursur, backgroundCracks;

        /// <summary>
        /// Bar fill counts from 0 to 10. Update derives them from the volumes, Draw reads them to
        /// choose a bar texture, and UnloadContent resets them to 0.
        /// </summary>
        int howMenyFilled = 0, howMenyFilledEffect = 0;

        /// <summary>
        /// The current and previous mouse snapshots, passed together to every isButtonPressed call.
        /// Both start from the same snapshot, taken when the state is constructed.
        /// </summary>
        MouseState mState = Mouse.GetState(), oldmState = Mouse.GetState();

        /// <summary>
        /// These are declared as ButtonManager but built as StatButton. The label images are
        /// clickable too, so clicking a label has the same effect as clicking its box.
        /// </summary>
        ButtonManager
            plusSoundEffectButton,
            minusSoundEffectButton,
            plusMusicButton,
            minusMusicButton,
            backButton,
            fullscreenText,
            fullscreenEmptyButton,
            fullscreenCheckedButton,
            musicOffButton,
            musicOnButton,
            effectOffButton,
            effectOnButton,
            musicText,
            effectText;

        /// <summary>
        /// Pixel positions that Initialize assigns. Each on/off pair shares one position, so the
        /// two images of a toggle sit on the same spot.
        /// </summary>
        Vector2 plusSoundEffectPos,
            minusSoundEffectPos,
            plusMusicPos,
            minusMusicPos,
            backButtonPos,
            fullscreenTextPos,
            fullscreenCheckedButtonPos,
            musicOnButtonPos,
            effectOnButtonPos,
            effectOffButtonPos,
            musicTextPos,
            effectTextPos,
            musicVolumeBarPos, soundVolumeBarPos;

        string oldState;
        /// <summary>
        /// Passed to option.Update on every frame.
        /// </summary>
        GraphicsDeviceManager graphics;
        KeyboardState keyState;

        /// <summary>
        /// The settings object that this screen reads, toggles and saves. Initialize replaces it
        /// each time it runs.
        /// </summary>
        OptionManager option;

        /// <summary>
        /// Twenty bar images whose order matters. Indices 0–9 are the sound bar for fill counts
        /// 1–10, and indices 10–19 are the music bar for the same counts.
        /// </summary>
        List<Texture2D> volumeHolder = new List<Texture2D>();

        /// <summary>
        /// Only stores its arguments. Settings, positions and textures are set up later by
        /// Initialize and LoadContent.
        /// </summary>
        public OptionState(Game game, GraphicsDeviceManager graphics, string oldState)
            : base(game)
        {
            this.oldState = oldState;
            this.graphics = graphics;
        }

        public override void Initialize()
        {
            // The options must be initialized before Update reads musicVolume, soundVolume and the
            // flags.
            option = new OptionManager();
            option.Initialize();

            // Both bars share a y of 549. The music bar sits to the right of the sound bar.
            musicVolumeBarPos = new Vector2(512, 549);
            soundVolumeBarPos = new Vector2(345, 549);

            // The fullscreen, music and effect rows are stacked 75 pixels apart. Each label sits
            // 90 pixels to the right of its box and 20 pixels lower.
            fullscreenCheckedButtonPos = new Vector2(200, 75);
            fullscreenTextPos = new Vector2(290, 95);
            musicOnButtonPos = new Vector2(200, 150);
            musicTextPos = new Vector2(290, 170);
            effectTextPos = new Vector2(290, 248);
            effectOnButtonPos = new Vector2(200, 225);
            effectOffButtonPos = new Vector2(130, 598);
            backButtonPos = new Vector2(235, 400);
            plusSoundEffectPos = new Vector2(130, 520);
            plusMusicPos = new Vector2(931, 520);
            minusSoundEffectPos = new Vector2(130, 598);
            minusMusicPos = new Vector2(931, 598);

            // Called after the positions are set.
            base.Initialize();
        }

        public override void LoadContent()
        {
            // All assets load through game.Content, using paths relative to the content root.
            cursur = game.Content.Load<Texture2D>(@"Misc/States/Menu/Cursor-menu");
            background = game.Content.Load<Texture2D>(@"Misc/States/Option/OptionScreen");
            backgroundDark = game.Content.Load<Texture2D>(@"Misc/States/Option/OptionScreenB");
            backgroundCracks = game.Content.Load<Texture2D>(@"Misc/States/Option/OptionScreenCracks");

            // Vector2 is a value type, so each button keeps a copy of the position passed here.
            // Changing a position field after LoadContent does not move its button.
            fullscreenText = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/Fullscreen"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/Fullscreen"),
                                                        fullscreenTextPos);

            // The empty and filled fullscreen boxes share one position. Draw shows only the one
            // that matches option.fullscreen.
            fullscreenEmptyButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                        fullscreenCheckedButtonPos);

            fullscreenCheckedButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                        fullscreenCheckedButtonPos);

            // The music and effect toggles reuse the fullscreen box images. The empty box stands
            // for the false state and the filled box for the true state.
            musicOffButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                        musicOnButtonPos);

            musicOnButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                        musicOnButtonPos);

            effectOffButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenEmpty"),
                                                        effectOnButtonPos);

            effectOnButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/fullscreenFilled"),
                                                        effectOnButtonPos);

            musicText = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/MuteMusic"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/MuteMusic"),
                                                        musicTextPos);

            effectText = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/MuteSound"),
                                                       game.Content.Load<Texture2D>(@"Misc/States/Option/MuteSound"),
                                                        effectTextPos);

            // Clicking this button in Update returns the screen to "menuState", just as Escape
            // does.
            backButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/Buttons/back button"),
                                                        game.Content.Load<Texture2D>(@"Misc/Buttons/back button"),
                                                        backButtonPos);

            // Both plus buttons share one texture, and both minus buttons share another.
            plusSoundEffectButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonPositive"),
                                                        game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonPositive"),
                                                        plusSoundEffectPos);

            minusSoundEffectButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonMinus"),
                                                        game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonMinus"),
                                                        minusSoundEffectPos);

            plusMusicButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonPositive"),
                                                        game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonPositive"),
                                                        plusMusicPos);

            minusMusicButton = new StatButton(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonMinus"),
                                                        game.Content.Load<Texture2D>(@"Misc/States/Option/OptionButtonMinus"),
                                                        minusMusicPos);

            // Add order sets the indices. These ten images become indices 0–9 and are drawn for
            // the sound bar.
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA01"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA02"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA03"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA04"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA05"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA06"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA07"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA08"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA09"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarA10"));
            // The B images become indices 10–19 and are drawn for the music bar.
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB01"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB02"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB03"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB04"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB05"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB06"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB07"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB08"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB09"));
            volumeHolder.Add(game.Content.Load<Texture2D>(@"Misc/States/Option/OptionBarB10"));
        }

        public override bool Update(GameTime gameTime)
        {
            // The options are refreshed before anything reads them, so this frame's fill counts
            // and toggles start from current values.
            option.Update(graphics);

            // Input is read once per frame, and every check below uses these same snapshots.
            mState = Mouse.GetState();
            keyState = Keyboard.GetState();

                // Adding 0.01 before the truncating cast absorbs float error. For example, after
                // three 0.1 steps musicVolume can be 0.29999998, and 2.9999998 + 0.01 = 3.0099998
                // truncates to 3, not 2.
                howMenyFilled = (int)((option.musicVolume * 10) + 0.01F);

                howMenyFilledEffect = (int)((option.soundVolume * 10) + 0.01F);

                // Escape and the back button both set the same request. changeState stays set and
                // is returned at the end of Update.
                if (keyState.IsKeyDown(Keys.Escape))
                {
                    nextState = "menuState";
                    changeState = true;
                } 

                if (backButton.isButtonPressed(mState, oldmState))
                {
                    nextState = "menuState";
                    changeState = true;
                }

                // The three checks are joined with OR. A click on the spot shared by the empty and
                // filled boxes therefore flips the flag once, not twice.
                if (fullscreenText.isButtonPressed(mState, oldmState) ||
                    fullscreenCheckedButton.isButtonPressed(mState, oldmState) ||
                    fullscreenEmptyButton.isButtonPressed(mState, oldmState))
                {
                    // Flips the flag. Toggles do not call option.Save here; only volume changes
                    // do.
                    if (option.fullscreen == true)
                    {
                        option.fullscreen = false;
                    }
                    else if (option.fullscreen == false)
                    {
                        option.fullscreen = true;
                    }
                }

                if (musicText.isButtonPressed(mState, oldmState) ||
                    musicOnButton.isButtonPressed(mState, oldmState) ||
                    musicOffButton.isButtonPressed(mState, oldmState))
                {
                    if (option.muteMusic == true)
                    {
                        option.muteMusic = false;
                    }
                    else if (option.muteMusic == false)
                    {
                        option.muteMusic = true;
                    }
                }

                if (effectText.isButtonPressed(mState, oldmState) ||
                    effectOnButton.isButtonPressed(mState, oldmState) ||
                    effectOffButton.isButtonPressed(mState, oldmState))
                {
                    if (option.muteSound == true)
                    {
                        option.muteSound = false;
                    }
                    else if (option.muteSound == false)
                    {
                        option.muteSound = true;
                    }
                }

                // Volume goes up only while music is unmuted and below exactly 1.
                if (plusMusicButton.isButtonPressed(mState, oldmState) &&
                    option.muteMusic == false &&
                    option.musicVolume != 1F)
                {
                    // Values of 0.9 or more snap to exactly 1, which makes the != 1F guard above
                    // stop further steps. For example, 0.92 becomes 1 rather than 1.02.
                    if (option.musicVolume >= 0.90f)
                    {
                        option.musicVolume = 1F;
                        option.Save();
                    }
                    else if (option.musicVolume < 0.90f)
                    {
                        // Adds one step and saves at once, so every click is saved.
                        option.musicVolume = option.musicVolume + 0.1F;
                        option.Save();
                    }                 
                }

                // Volume goes down only while music is unmuted. There is no lower guard, because
                // the first branch clamps instead.
                if (minusMusicButton.isButtonPressed(mState, oldmState) &&
                    option.muteMusic == false)
                {
                    // Anything under 0.15 drops to exactly 0, including a drifted 0.099999 or 0
                    // itself. This keeps repeated subtraction from leaving a small positive or
                    // negative value. At 0 this branch still runs and saves 0 again.
                    if (option.musicVolume < 0.15F)
                    {
                        option.musicVolume = 0F;
                        option.Save();
                    }
                    else if (option.musicVolume == 0F)
                    {
                        option.musicVolume = 0F;
                        option.Save();
                    }
                    else if (option.musicVolume >= 0.15F)
                    {
                        // Takes off one step, for example 0.5 to 0.4, and saves.
                        option.musicVolume = option.musicVolume - 0.1F;
                        option.Save();
                    }                
                    
                }

                // Same plus rule as for music, applied to soundVolume and muteSound. Values of 0.9
                // or more snap to exactly 1.
                if (plusSoundEffectButton.isButtonPressed(mState, oldmState) &&
                    option.muteSound == false &&
                    option.soundVolume != 1F)
                {
                    if (option.soundVolume >= 0.90f)
                    {
                        option.soundVolume = 1F;
                        option.Save();
                    }
                    else if (option.soundVolume < 0.90f)
                    {
                        option.soundVolume = option.soundVolume + 0.1F;
                        option.Save();
                    }                  
                }

                // Same minus rule as for music. Anything under 0.15 drops to 0, and otherwise 0.1
                // is subtracted and saved.
                if (minusSoundEffectButton.isButtonPressed(mState, oldmState) &&
                    option.muteSound == false)
                {
                    if (option.soundVolume < 0.15F)
                    {
                        option.soundVolume = 0F;
                        option.Save();
                    }
                    else if (option.soundVolume == 0F)
                    {
                        option.soundVolume = 0F;
                        option.Save();
                    }
                    else if (option.soundVolume >= 0.15F)
                    {
                        option.soundVolume = option.soundVolume - 0.1F;
                        option.Save();
                    }               
                    
                }


                // Stored only after all the button checks, so each check compares this frame's
                // mouse with the previous frame's.
                oldmState = mState;

                // Returns true once Escape or the back button has been pressed, and stays true
                // afterwards.
                return changeState;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The bars are drawn between the dark and main backgrounds, so the main background is
            // layered over them.
            spriteBatch.Draw(backgroundDark, new Vector2(0, 0), Color.White);

            // A fill count n from 1 to 10 draws volumeHolder[n - 1]. For example, soundVolume 0.5
            // gives a fill count of 5 and draws index 4. A count of 0, or any value outside 1–10,
            // matches no case, so no sound bar is drawn.
            switch (howMenyFilledEffect)
            {
                case 1:
                    spriteBatch.Draw(volumeHolder[0], soundVolumeBarPos, Color.White);
                    break;
                case 2:
                    spriteBatch.Draw(volumeHolder[1], soundVolumeBarPos, Color.White);
                    break;
                case 3:
                    spriteBatch.Draw(volumeHolder[2], soundVolumeBarPos, Color.White);
                    break;
                case 4:
                    spriteBatch.Draw(volumeHolder[3], soundVolumeBarPos, Color.White);
                    break;
                case 5:
                    spriteBatch.Draw(volumeHolder[4], soundVolumeBarPos, Color.White);
                    break;
                case 6:
                    spriteBatch.Draw(volumeHolder[5], soundVolumeBarPos, Color.White);
                    break;
                case 7:
                    spriteBatch.Draw(volumeHolder[6], soundVolumeBarPos, Color.White);
                    break;
                case 8:
                    spriteBatch.Draw(volumeHolder[7], soundVolumeBarPos, Color.White);
                    break;
                case 9:
                    spriteBatch.Draw(volumeHolder[8], soundVolumeBarPos, Color.White);
                    break;
                case 10:
                    spriteBatch.Draw(volumeHolder[9], soundVolumeBarPos, Color.White);
                    break;
            }

            // The music bar uses index n + 9. For example, a full volume of 1 gives 10 and draws
            // index 19. A count of 0 draws nothing.
            switch (howMenyFilled)
            {
                case 1:
                    spriteBatch.Draw(volumeHolder[10], musicVolumeBarPos, Color.White);
                    break;
                case 2:
                    spriteBatch.Draw(volumeHolder[11], musicVolumeBarPos, Color.White);
                    break;
                case 3:
                    spriteBatch.Draw(volumeHolder[12], musicVolumeBarPos, Color.White);
                    break;
                case 4:
                    spriteBatch.Draw(volumeHolder[13], musicVolumeBarPos, Color.White);
                    break;
                case 5:
                    spriteBatch.Draw(volumeHolder[14], musicVolumeBarPos, Color.White);
                    break;
                case 6:
                    spriteBatch.Draw(volumeHolder[15], musicVolumeBarPos, Color.White);
                    break;
                case 7:
                    spriteBatch.Draw(volumeHolder[16], musicVolumeBarPos, Color.White);
                    break;
                case 8:
                    spriteBatch.Draw(volumeHolder[17], musicVolumeBarPos, Color.White);
                    break;
                case 9:
                    spriteBatch.Draw(volumeHolder[18], musicVolumeBarPos, Color.White);
                    break;
                case 10:
                    spriteBatch.Draw(volumeHolder[19], musicVolumeBarPos, Color.White);
                    break;
            }

            // Drawn after the bars and before the buttons.
            spriteBatch.Draw(background, new Vector2(0, 0), Color.White);

            fullscreenText.Draw(spriteBatch);

            // Exactly one fullscreen box is drawn: empty when fullscreen is false, filled when it
            // is true.
            if (option.fullscreen == false)
            {
                fullscreenEmptyButton.Draw(spriteBatch);
            }
            else if (option.fullscreen == true)
            {
                fullscreenCheckedButton.Draw(spriteBatch);
            }

            // The filled box is drawn when muteMusic is true, and the empty box when it is false.
            if (option.muteMusic == false)
            {
                musicOffButton.Draw(spriteBatch);
            }
            else if (option.muteMusic == true)
            {
                musicOnButton.Draw(spriteBatch);
            }

            // Same rule for muteSound: filled when sound is muted, empty otherwise.
            if (option.muteSound == false)
            {
                effectOffButton.Draw(spriteBatch);
            }
            else if (option.muteSound == true)
            {
                effectOnButton.Draw(spriteBatch);
            }

            // Labels, the back button and the volume buttons are drawn whatever the option values
            // are.
            musicText.Draw(spriteBatch);
            effectText.Draw(spriteBatch);
            backButton.Draw(spriteBatch);
            plusSoundEffectButton.Draw(spriteBatch);
            minusSoundEffectButton.Draw(spriteBatch);
            plusMusicButton.Draw(spriteBatch);
            minusMusicButton.Draw(spriteBatch);



            // The crack overlay goes over all buttons and only under the cursor.
            spriteBatch.Draw(backgroundCracks, new Vector2(0, 0), Color.White);

            // The mouse is polled again here instead of reusing mState. The cursor is drawn last,
            // so it appears above every layer.
            MouseState p = Mouse.GetState();
            spriteBatch.Draw(cursur, new Vector2(p.X, p.Y), Color.White);

            base.Draw(gameTime, spriteBatch);
        }

        /// <summary>
        /// Resets the fill counts, then unloads and drops each button, the two listed background
        /// textures and the bar list. After this, Update and Draw must not run on this instance,
        /// because they would reach null references.
        /// </summary>
        public override void UnloadContent()
        {
            howMenyFilled = 0;
            howMenyFilledEffect = 0;

            plusSoundEffectButton.Unload();
            plusSoundEffectButton = null;
            minusSoundEffectButton.Unload();
            minusSoundEffectButton = null;
            plusMusicButton.Unload();
            plusMusicButton = null;
            minusMusicButton.Unload();
            minusMusicButton = null;
            backButton.Unload();
            backButton = null;
            fullscreenText.Unload();
            fullscreenText = null;
            fullscreenEmptyButton.Unload();
            fullscreenEmptyButton = null;
            fullscreenCheckedButton.Unload();
            fullscreenCheckedButton = null;
            musicOffButton.Unload();
            musicOffButton = null;
            musicOnButton.Unload();
            musicOnButton = null;
            effectOffButton.Unload();
            effectOffButton = null;
            effectOnButton.Unload();
            effectOnButton = null;
            musicText.Unload();
            musicText = null;
            effectText.Unload();
            effectText = null;

            // Only the references are cleared here. The textures themselves are not unloaded by
            // this method.
            backgroundDark = null;
            backgroundCracks = null;

            // The list is emptied before its reference is dropped.
            volumeHolder.Clear();
            volumeHolder = null;
        }

    }
}
