/*
 * Runs the game loop through a StateManager that holds eight named screens. Initialize registers
 * all the states, initializes the current one and then sets a 1280x720 windowed back buffer.
 * LoadContent, UnloadContent, Update and Draw each forward only to the manager's current state.
 * Each frame the manager's own Update runs before the current state's Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;

        private SpriteBatch spriteBatch;
        StateManager stateManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            stateManager = new StateManager(this,graphics);

            // The menu, option and highscore states receive the manager's oldState value, which is
            // read after the manager has been built.
            States.MenuState menuState = new States.MenuState(this,graphics,stateManager.oldState);
            States.GameState gameState = new States.GameState(this);
            States.OptionState optionState = new States.OptionState(this,graphics,stateManager.oldState);
            States.HighscoreState highscore = new States.HighscoreState(this, stateManager.oldState);
            States.CreditsState creditState = new States.CreditsState(this);
            States.VictoryState victoryState = new States.VictoryState(this);
            States.GameOverState gameOverState = new States.GameOverState(this);
            States.VideoState videoState = new States.VideoState(this);

            stateManager.AddState("menuState", menuState);
            stateManager.AddState("gameState", gameState);
            stateManager.AddState("optionState", optionState);
            stateManager.AddState("highscoreState",highscore);
            stateManager.AddState("creditsState",creditState);
            stateManager.AddState("victoryState",victoryState);
            stateManager.AddState("gameOverState", gameOverState);
            stateManager.AddState("videoState",videoState);


            // Only the current state is initialized here, and this happens before the back buffer
            // size is applied.
            stateManager.currentState.Initialize();

            // ApplyChanges must run for the preferred size and windowed flag to take effect.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = false;
            graphics.ApplyChanges();

            base.Initialize();
        }

        
        protected override void LoadContent()
        {
            // The batch must exist before Draw, because every state draws through this one
            // instance.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The current state loads its content only after the graphics device is available.
            stateManager.currentState.LoadContent();
        }

        
        protected override void UnloadContent()
        {
            stateManager.currentState.UnloadContent();
        }

        
        protected override void Update(GameTime gameTime)
        {
            // The manager is updated first, so the current state read on the next line reflects
            // this frame's manager update.
            stateManager.Update();
            stateManager.currentState.Update(gameTime);

            base.Update(gameTime);
        }

       
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // A single Begin/End pair wraps the state's drawing, so states draw into an
            // already-begun batch.
            spriteBatch.Begin();

            stateManager.currentState.Draw(gameTime, spriteBatch);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
