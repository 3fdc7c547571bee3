using Microsoft.Xna.Framework;

namespace LuftTragen.States
{
    //the screen after the player has died, like the victory screen Esc leads to the highscores
    class GameOverState : VictoryState
    {
        /// <summary>
        /// Everything but the type is inherited from VictoryState.
        /// </summary>
        public GameOverState(Game game)
            : base(game)
        {
        }
    }
}
