/*
 * Switches between named game screens. States are registered with AddState, and the first one
 * added becomes current. Update checks the current state's changeState flag, and ChangeState looks
 * up the registered state named by nextState only to learn its type. It then unloads the current
 * state, builds a fresh instance of that type with a fixed key, and initializes it and loads its
 * content. The key of each state entered this way is kept in oldState and handed to the menu,
 * option and highscore constructors.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen
{
    class StateManager
    {
        Dictionary<string, State> states;
        GraphicsDeviceManager graphicsDeviceManager;
        public State currentState;
        Game game;
        /// <summary>
        /// During a ChangeState call this holds the key of the state being left; it stays empty
        /// until the first change.
        /// </summary>
        public string oldState = "";

        public StateManager(Game game, GraphicsDeviceManager graphicsDeviceManager)
        {
            this.graphicsDeviceManager = graphicsDeviceManager;
            this.game = game;
            
        }

        /// <summary>
        /// Duplicate names are ignored, so the first registration under a name is kept and later
        /// ones are not given a key.
        /// </summary>
        public void AddState(string stateName, State stateToAdd)
        {
            if(states == null)
            {
                currentState = stateToAdd;
                states = new Dictionary<string, State>();
            }
            if (!states.ContainsKey(stateName))
            {
                stateToAdd.key = stateName;
                states.Add(stateName, stateToAdd);
            }
        }

        /// <summary>
        /// Returns null for a null or unregistered key.
        /// </summary>
        public State GetState(string key)
        {
            if (key != null && states.ContainsKey(key))
            {
                return states[key];
            }
            else return null;
        }

        public void Update()
        {
            if (currentState.changeState)
                ChangeState();
        }

        /// <summary>
        /// If nextState names no registered state, nextState is null and the type checks throw. A
        /// type outside the eight listed leaves currentState null, so Initialize throws.
        /// </summary>
        public void ChangeState()
        {
            State nextState = GetState(currentState.nextState);
            currentState.UnloadContent();
            currentState = null;
            // The comparison uses exact types, so a subclass of a listed state matches none of
            // these branches.
            Type type = typeof(States.MenuState);
            if (type == nextState.GetType())
            {
                currentState = new States.MenuState(game, graphicsDeviceManager, oldState);
                // The key is hard-coded per type and can differ from the name the state was
                // registered under.
                currentState.key = "menuState";
            }
            type = typeof(States.GameState);
            if (type == nextState.GetType())
            {
                currentState = new States.GameState(game);
                currentState.key = "gameState";
            }
            type = typeof(States.OptionState);
            if (type == nextState.GetType())
            {
                currentState = new States.OptionState(game, graphicsDeviceManager, oldState);
                currentState.key = "optionState";
            }
            type = typeof(States.HighscoreState);
            if (type == nextState.GetType())
            {
                currentState = new States.HighscoreState(game, oldState);
                currentState.key = "highscoreState";
            }
            type = typeof(States.CreditsState);
            if (type == nextState.GetType())
            {
                currentState = new States.CreditsState(game);
                currentState.key = "creditsState";
            }
            type = typeof(States.VictoryState);
            if (type == nextState.GetType())
            {
                currentState = new States.VictoryState(game);
                currentState.key = "victoryState";
            }
            type = typeof(States.GameOverState);
            if (type == nextState.GetType())
            {
                currentState = new States.GameOverState(game);
                currentState.key = "gameOverState";
            }
            type = typeof(States.VideoState);
            if (type == nextState.GetType())
            {
                currentState = new States.VideoState(game);
                currentState.key = "videoState";
            }
            // Initialize runs before LoadContent on every newly built state.
            currentState.Initialize();
            currentState.LoadContent();
            oldState = currentState.key;
        }
    }
}
