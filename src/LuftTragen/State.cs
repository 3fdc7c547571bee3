/*
 * Base for the game's screens. A subclass puts the key of the next screen in nextState and sets
 * changeState, which Update returns so the caller can switch. Initialize clears both, so
 * subclasses call it to start fresh.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen
{
    abstract class State
    {
        protected Game game;
        public string key, nextState;
        public bool changeState;

        public State(Game game)
        {
            this.game = game;
        }

        public virtual void Initialize()
        {
            nextState = "";
            changeState = false;
        }

        public virtual void LoadContent()
        {
        }

        public virtual bool Update(GameTime gameTime)
        {
            return changeState;
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
        }

        public virtual void UnloadContent()
        {
        }
    }
}
