using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LuftTragen.States
{
    //the intro between the menu and the game
    //DesktopGL can't play video, so it shows a still of the intro for a few seconds
    class VideoState : State
    {
        Texture2D intro;

        double time;
        /// <summary>
        /// The intro ends once this much game time has passed, whether or not a key is pressed.
        /// </summary>
        double length = 3000; //ms the intro is shown

        KeyboardState kState, oldKState;

        public VideoState(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            time = 0;
            // Read here so the first Update compares against the keys as they are now. An Esc
            // still held when the intro opens then skips it on release.
            oldKState = Keyboard.GetState();
            base.Initialize();
        }

        public override void LoadContent()
        {
            intro = game.Content.Load<Texture2D>("Misc\\States\\Video\\Intro");
            base.LoadContent();
        }

        public override bool Update(GameTime gameTime)
        {
            kState = Keyboard.GetState();
            time += gameTime.ElapsedGameTime.TotalMilliseconds;

            //skip on Esc, when it's let go so the game doesn't take it as pause
            if (time > length || (kState.IsKeyUp(Keys.Escape) && oldKState.IsKeyDown(Keys.Escape)))
            {
                nextState = "gameState";
                changeState = true;
            }

            // This must come after the check above, or a release is never seen as the change from
            // down to up.
            oldKState = kState;
            return changeState;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(intro, new Vector2(0, 0), Color.White);
            base.Draw(gameTime, spriteBatch);
        }
    }
}
