/*
 * Waits on an empty screen until Escape is held, then asks to switch to the highscore state; Draw
 * is not overridden, so nothing of its own is drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Managers;

namespace LuftTragen.States
{
    class VictoryState : State
    {
        KeyboardState kState;

        public VictoryState(Game game)
            : base(game)
        {


        }

        public override void Initialize()
        {
            base.Initialize();

        }

        public override void LoadContent()
        {
            base.LoadContent();
        }



        public override bool Update(GameTime gameTime)
        {
            kState = Keyboard.GetState();

            // A held key is enough, since no previous keyboard state is kept.
            if (kState.IsKeyDown(Keys.Escape))
            {
                nextState = "highscoreState";
                changeState = true;
            }


            return changeState;
        }

    }
}
