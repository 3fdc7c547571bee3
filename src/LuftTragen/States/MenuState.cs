/*
 * Main menu: five buttons stacked 80 pixels apart. Four of them name the next screen through
 * nextState and changeState, and the fifth closes the game. LoadContent first hands the
 * GraphicsDeviceManager from the constructor to a new OptionManager so the saved settings take
 * effect, then loads the textures, and this happens every time the menu loads its content. Update
 * compares this frame's mouse with the last one for each button and returns changeState.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Managers;
using LuftTragen.Misc;

namespace LuftTragen.States
{
    class MenuState : State
    {
        /// <summary>
        /// All five are built as StatButton, each given the same texture twice.
        /// </summary>
        ButtonManager startButton, optionsButton, highscoreButton, creditsButton, exitButton;

        Vector2 startButtonPos, optionsButtonPos, highscoreButtonPos, creditsButtonPos, exitButtonPos;

        Texture2D background, cursur;

        MouseState mState = Mouse.GetState(), oldMState = Mouse.GetState();

        string oldState;
        /// <summary>
        /// Kept from the constructor only for OptionManager.Initialize in LoadContent.
        /// </summary>
        GraphicsDeviceManager graphics;

        OptionManager option;

        public MenuState(Game game, GraphicsDeviceManager graphics, string oldState)
            : base(game)
        {
            this.oldState = oldState;
            this.graphics = graphics;
        }

        public override void Initialize()
        {
            // Every button sits at x 540 with y from 220 to 540 in steps of 80; the tests click at
            // x 640, 30 pixels below each top.
            startButtonPos = new Vector2(540f, 220f);
            optionsButtonPos = new Vector2(540f, 300f);
            highscoreButtonPos = new Vector2(540f, 380f);
            creditsButtonPos = new Vector2(540f, 460f);
            exitButtonPos = new Vector2(540f, 540f);
            base.Initialize();
        }

        public override void LoadContent()
        {
            //apply the saved settings (fullscreen), after the game has set up its window
            option = new OptionManager();
            // A new OptionManager is made on each load, so the settings file is applied again
            // whenever the menu comes back.
            option.Initialize(graphics);

            background = game.Content.Load<Texture2D>("Misc\\States\\Menu\\MenuBackground");
            cursur = game.Content.Load<Texture2D>("Misc\\States\\Menu\\Cursor-menu");

            startButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBStart2"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBStart2"), startButtonPos);
            optionsButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBOpt"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBOpt"), optionsButtonPos);
            highscoreButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBHighscore"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBHighscore"), highscoreButtonPos);
            creditsButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBCredits"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBCredits"), creditsButtonPos);
            exitButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBExit"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBExit"), exitButtonPos);
            base.LoadContent();
        }

        public override bool Update(GameTime gameTime)
        {
            mState = Mouse.GetState();

            // The checks have no else, so if two buttons reported a press in the same frame, the
            // last one's nextState would stand.
            if (startButton.isButtonPressed(mState, oldMState))
            {
                nextState = "videoState";
                changeState = true;
            }
            if (optionsButton.isButtonPressed(mState, oldMState))
            {
                nextState = "optionState";
                changeState = true;
            }
            if (highscoreButton.isButtonPressed(mState, oldMState))
            {
                nextState = "highscoreState";
                changeState = true;
            }
            if (creditsButton.isButtonPressed(mState, oldMState))
            {
                nextState = "creditsState";
                changeState = true;
            }
            // Exit leaves changeState as it is; Update still returns it below.
            if (exitButton.isButtonPressed(mState, oldMState))
            {
                game.Exit();
            }

            // Saved after all checks so each button compares against the same previous frame.
            oldMState = mState;
            return changeState;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, new Vector2(0, 0), Color.White);
            startButton.Draw(spriteBatch);
            optionsButton.Draw(spriteBatch);
            highscoreButton.Draw(spriteBatch);
            creditsButton.Draw(spriteBatch);
            exitButton.Draw(spriteBatch);
            // Cursor last, over the buttons.
            spriteBatch.Draw(cursur, new Vector2(mState.X, mState.Y), Color.White);
            base.Draw(gameTime, spriteBatch);
        }

        public override void UnloadContent()
        {
            // Each button is unloaded and then dropped; a second Update or Draw after this would
            // meet null buttons.
            background = null;
            startButton.Unload();
            startButton = null;
            optionsButton.Unload();
            optionsButton = null;
            highscoreButton.Unload();
            highscoreButton = null;
            creditsButton.Unload();
            creditsButton = null;
            exitButton.Unload();
            exitButton = null;
            base.UnloadContent();
        }
    }
}
