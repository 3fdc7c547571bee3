/*
 * Shows two credit pages with an exit button. The next button switches to the second page, back
 * returns to the first, and only the button leading to the other page is drawn. The exit button or
 * a held Escape asks to return to the menu state. Each Update passes the current and previous
 * mouse states to the buttons and stores the current state afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Managers;
using LuftTragen.Misc;

namespace LuftTragen.States
{
    class CreditsState : State
    {
        /// <summary>
        /// 0 shows the first page and 1 the second; Initialize resets it to 0 each time the state
        /// starts.
        /// </summary>
        int whichBackground;

        ButtonManager backButton, nextButton, exitButton;

        Vector2 backButtonPos, nextButtonPos, exitButtonPos;

        Texture2D background, backgroundTwo, cursur;

        KeyboardState kState;
        /// <summary>
        /// Both are read at construction, so the first Update already has a previous mouse state to
        /// compare with.
        /// </summary>
        MouseState mState = Mouse.GetState(), oldMState = Mouse.GetState();

        
        
         

        public CreditsState(Game game)
            : base(game)
        {


        }

        public override void Initialize()
        {
            whichBackground = 0;
            backButtonPos = new Vector2(400f, 653f);
            nextButtonPos = new Vector2(680f, 646f);
            exitButtonPos = new Vector2(100f, 650f);
            base.Initialize();

        }

        public override void LoadContent()
        {
            background = game.Content.Load<Texture2D>("Misc\\States\\Credits\\Credits-screen1");
            backgroundTwo = game.Content.Load<Texture2D>("Misc\\States\\Credits\\Credits-screen2");


            backButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), backButtonPos);
            nextButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuNext"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuNext"), nextButtonPos);
            exitButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBExit"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBExit"), exitButtonPos);

            cursur = game.Content.Load<Texture2D>("Misc\\States\\Menu\\Cursor-menu");
            base.LoadContent();
        }



        public override bool Update(GameTime gameTime)
        {
            kState = Keyboard.GetState();
            mState = Mouse.GetState();
            
            if (nextButton.isButtonPressed(mState, oldMState))
            {
                whichBackground = 1;
            }
            else if (backButton.isButtonPressed(mState, oldMState))
            {
                whichBackground = 0;
            }

            // Checked apart from the page buttons, so exit works on either page.
            if (exitButton.isButtonPressed(mState, oldMState))
            {
                nextState = "menuState";
                changeState = true;
            }

            // Uses the held key, not a fresh press, so holding Escape keeps requesting the switch
            // until the state changes.
            if (kState.IsKeyDown(Keys.Escape))
            {
                nextState = "menuState";
                changeState = true;
            }

            // Must come after all button checks, so every check in this frame compares against the
            // previous frame's state.
            oldMState = mState;
            return changeState;
        }
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (whichBackground == 0)
            {
                spriteBatch.Draw(background, new Vector2(0, 0), Color.White);
                nextButton.Draw(spriteBatch);
            }
            else if (whichBackground == 1)
            {
                spriteBatch.Draw(backgroundTwo, new Vector2(0, 0), Color.White);
                backButton.Draw(spriteBatch);
            }
            exitButton.Draw(spriteBatch);
            // Drawn last so the cursor comes after the page and buttons.
            spriteBatch.Draw(cursur, new Vector2(mState.X, mState.Y), Color.White); 
            base.Draw(gameTime, spriteBatch);
        }
        public override void UnloadContent()
        {

            // Clears the page textures and unloads and drops the buttons; LoadContent must run
            // again before Update or Draw use them.
            background = null;
            backgroundTwo = null;
            backButton.Unload();
            backButton = null;
            nextButton.Unload();
            nextButton = null;
            exitButton.Unload();
            exitButton = null;
            base.UnloadContent();
            
        }
        
    }
}
