/*
 * Shows the saved highscore list and, when opened after a victory or a game over, lets the player
 * type a name for the new score. Initialize builds a HighscoreManager and, after a game, reads the
 * finished game's figures from Bin\temp.ini and turns them into a score. Update then feeds
 * letters, digits and Backspace into the manager's Name until Enter adds and saves the entry.
 * Escape or the back button sets nextState to the menu, and Update returns changeState. Last
 * frame's keyboard and mouse states are kept so that a key counts only on the frame it goes down.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Managers;
using LuftTragen.Misc;

namespace LuftTragen.States
{
    class HighscoreState : State
    {
        HighscoreManager highscore;

        ButtonManager backButton;
        Vector2 backButtonPos, namePos;

        Texture2D background, cursur;
        SpriteFont font;

        /// <summary>
        /// oldKState starts as the keyboard at construction, so a key already held when the screen
        /// opens, such as an Escape that led here, is not taken as a new press on the first Update.
        /// </summary>
        KeyboardState kState, oldKState = Keyboard.GetState();
        MouseState mState = Mouse.GetState(), oldMState = Mouse.GetState();

        /// <summary>
        /// Only "victoryState" and "gameOverState" mean a score is waiting for a name.
        /// </summary>
        string oldState;
        bool newScore; //a finished game waits for the player's name

        public HighscoreState(Game game, string oldState)
            : base(game)
        {
            this.oldState = oldState;
        }

        public override void Initialize()
        {
            backButtonPos = new Vector2(100f, 650f);
            namePos = new Vector2(150f, 560f);

            highscore = new HighscoreManager();
            highscore.Initialize();

            //after a game: the figures GameState.save() wrote, and the score made from them
            newScore = oldState == "victoryState" || oldState == "gameOverState";
            if (newScore == true)
            {
                // figures is a Dictionary, so a missing key below throws KeyNotFoundException
                // instead of giving an empty figure.
                Dictionary<string, string> figures = highscore.read(@"Bin\temp.ini")["game"];
                highscore.BearsKilled = figures["bearskilled"];
                highscore.Accuracy = figures["accuracy"];
                highscore.SmartbombsLeftString = figures["smartbombsleft"];
                // Each figure must be a plain integer string or Convert.ToInt32 throws. Example: 7
                // bears, accuracy 50 and 1 smartbomb left give 700 + 500 + 500 = 1700.
                highscore.score = Convert.ToInt32(highscore.BearsKilled) * 100 + Convert.ToInt32(highscore.Accuracy) * 10 + Convert.ToInt32(highscore.SmartbombsLeftString) * 500;
                highscore.scoreString = highscore.score.ToString();
            }
            base.Initialize();
        }

        public override void LoadContent()
        {
            background = game.Content.Load<Texture2D>("Misc\\States\\Highscore\\HighscoreBackground");
            cursur = game.Content.Load<Texture2D>("Misc\\States\\Menu\\Cursor-menu");
            font = game.Content.Load<SpriteFont>("Fonts\\Regular");
            backButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), backButtonPos);
            base.LoadContent();
        }

        public override bool Update(GameTime gameTime)
        {
            kState = Keyboard.GetState();
            mState = Mouse.GetState();

            // Escape works whether or not a name is being typed, so leaving before Enter goes back
            // to the menu without adding the new score.
            if ((kState.IsKeyDown(Keys.Escape) && oldKState.IsKeyUp(Keys.Escape)) || backButton.isButtonPressed(mState, oldMState))
            {
                nextState = "menuState";
                changeState = true;
            }

            //type the name, Enter puts the score in the list
            if (newScore == true)
            {
                foreach (Keys key in kState.GetPressedKeys())
                {
                    // A key still held from the last frame is skipped, so holding a letter types
                    // it once.
                    if (oldKState.IsKeyUp(key))
                    {
                        // Keys.A to Keys.Z and Keys.D0 to Keys.D9 have the same values as the
                        // characters 'A' to 'Z' and '0' to '9', so the cast gives an upper-case
                        // letter or a digit. Names stop at 10 characters, and every other key,
                        // space included, is ignored.
                        if (((key >= Keys.A && key <= Keys.Z) || (key >= Keys.D0 && key <= Keys.D9)) && highscore.Name.Length < 10)
                        {
                            highscore.Name += (char)key;
                        }
                        if (key == Keys.Back && highscore.Name.Length > 0)
                        {
                            highscore.Name = highscore.Name.Remove(highscore.Name.Length - 1);
                        }
                        // Enter adds the entry even with an empty name; setting newScore to false
                        // hides the prompt and stops a later Enter from adding the same score
                        // twice.
                        if (key == Keys.Enter)
                        {
                            highscore.AddScore();
                            highscore.Save();
                            newScore = false;
                        }
                    }
                }
            }

            // Stored last, so the next frame compares against this frame's keys and buttons.
            oldKState = kState;
            oldMState = mState;
            return changeState;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, new Vector2(0, 0), Color.White);
            highscore.print(spriteBatch, font);
            if (newScore == true)
            {
                // The underscore after the name stands in for a text cursor.
                spriteBatch.DrawString(font, "Score: " + highscore.scoreString + "   Name: " + highscore.Name + "_   (Enter)", namePos, Color.White);
            }
            backButton.Draw(spriteBatch);
            // The cursor is drawn after everything else so it stays on top.
            spriteBatch.Draw(cursur, new Vector2(mState.X, mState.Y), Color.White);
            base.Draw(gameTime, spriteBatch);
        }

        public override void UnloadContent()
        {
            // The manager and font are not released here; only the background and the button are.
            background = null;
            backButton.Unload();
            backButton = null;
            base.UnloadContent();
        }
    }
}
