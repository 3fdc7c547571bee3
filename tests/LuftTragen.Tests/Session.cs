/*
 * Hosts the game for tests by calling RunOneFrame directly, so an input change only takes effect
 * on the next frame a helper runs. The static constructor swaps SDL's global mouse query for
 * MouseState, which reports the static mouseX, mouseY and buttons. Keys go straight into
 * MonoGame's static keyboard list, and wheel changes into its scroll counter. This state and the
 * working directory are process-wide, so the assembly turns off test parallelization and current
 * always points at the newest session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LuftTragen.Tests
{
    // Runs the real Game1 frame by frame, in a folder of its own for the settings and highscore files.
    // Input goes in where MonoGame reads it: the keyboard's key list and SDL's mouse query.
    class Session : IDisposable
    {
        /// <summary>
        /// The binding flags reach private and static members of the game and MonoGame types.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static int mouseX, mouseY;
        static uint buttons;
        /// <summary>
        /// MouseState has no instance, so it reaches the live game's window through this field,
        /// which each constructor sets.
        /// </summary>
        static Session current;

        public Game1 Game;
        public readonly string Folder;
        readonly string oldFolder;

        static Session()
        {
            // A compiled lambda with two by-ref int parameters takes the place of the delegate in
            // the GetGlobalState field. Its result is converted to the delegate's return type, so
            // every later mouse read from MonoGame lands in MouseState.
            Type mouse = typeof(Game).Assembly.GetType("Sdl+Mouse");
            FieldInfo field = mouse.GetField("GetGlobalState", All);
            MethodInfo invoke = field.FieldType.GetMethod("Invoke");
            ParameterExpression x = Expression.Parameter(typeof(int).MakeByRefType()), y = Expression.Parameter(typeof(int).MakeByRefType());
            Expression call = Expression.Call(typeof(Session).GetMethod(nameof(MouseState), All), x, y);
            field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Convert(call, invoke.ReturnType), x, y).Compile());
        }

        static uint MouseState(out int x, out int y)
        {
            // mouseX and mouseY are window coordinates, and the window's offset is added because
            // the query reports a global position. For example, (100, 100) in a window at (50, 30)
            // reports (150, 130).
            Rectangle window = current.Game.Window.ClientBounds;
            x = mouseX + window.X;
            y = mouseY + window.Y;
            return buttons;
        }

        // settings: lines of Bin\setting.ini to start with, or none for the game's own first start
        public Session(params string[] settings)
        {
            // The old directory is kept so Dispose can return to it.
            oldFolder = Directory.GetCurrentDirectory();
            Folder = Directory.CreateTempSubdirectory("lufttragen").FullName;
            // Relative paths such as Bin\setting.ini and Bin\temp.ini resolve inside this fresh
            // folder.
            Directory.SetCurrentDirectory(Folder);
            if (settings.Length > 0)
            {
                Directory.CreateDirectory("Bin");
                File.WriteAllLines("Bin\\setting.ini", settings);
            }
            // The button mask is static, so it is cleared to keep a button held in an earlier
            // session from carrying over.
            buttons = 0;
            current = this;
            Game = new Game1();
            typeof(SoundEffect).GetMethod("PlatformInitialize", All).Invoke(null, null); //a game disposed before closed the sound
            // Two frames let the new game start up before any input arrives.
            Frames(2);
        }

        // the same folder, a new game: what a player sees at the next start
        public void Restart()
        {
            // Files the old game wrote stay in the folder for the new one to read.
            Game.Dispose();
            Game = new Game1();
            typeof(SoundEffect).GetMethod("PlatformInitialize", All).Invoke(null, null); //a game disposed before closed the sound
            Frames(2);
        }

        // Start on the menu, then Esc through the intro
        public States.GameState StartGame()
        {
            // A click at (640, 250) leaves the menu, and Esc skips the intro. One more frame lets
            // the switch to the new state take effect before the type is checked.
            Click(640, 250);
            Press(Keys.Escape);
            Frames(1);
            return Assert.IsType<States.GameState>(State);
        }

        public static string[] Settings(bool fullscreen = false, float music = 1, float sound = 1, bool muteMusic = false, bool muteSound = false)
        {
            // The lines form an ini file with a 1280x720 window, and the tests use coordinates
            // within it.
            return new[] { "[graphics]", "fullscreen=" + fullscreen.ToString().ToLower(), "screenX=1280", "screenY=720", "[sound]",
                "musicVolume=" + music, "soundVolume=" + sound, "oldMusicVolume=0.5", "oldSoundVolume=0.5",
                "muteMusic=" + muteMusic.ToString().ToLower(), "muteSound=" + muteSound.ToString().ToLower() };
        }

        public State State => Get<StateManager>(Game, "stateManager").currentState;

        public static T Get<T>(object owner, string name)
        {
            // The field is looked up on the object's runtime type, and T must match its type
            // exactly for value types, which are unboxed.
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        /// <summary>
        /// Reads the platform's private _isExiting counter and treats any value above 0 as exiting.
        /// </summary>
        public bool Exiting => (int)Get<object>(typeof(Game).GetField("Platform", All).GetValue(Game), "_isExiting") > 0;

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
            }
        }

        // runs frames until the condition holds, at most the given number of seconds
        public void Until(Func<bool> condition, double seconds = 10)
        {
            // The limit is wall-clock time, not frames. The condition is checked before each
            // frame, so a condition that already holds runs no frame at all.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Frames(1);
            }
        }

        public void Point(int x, int y)
        {
            mouseX = x;
            mouseY = y;
            // One frame lets the game read the new position.
            Frames(1);
        }

        // button 1 is the left, 4 the right
        public void Click(int x, int y, uint button = 1)
        {
            Point(x, y);
            // Down and Up each run one frame, so the game sees the button held for exactly one
            // frame and then released.
            Down(button);
            Up();
        }

        /// <summary>
        /// MonoGame builds keyboard state from this static list, so editing it is the same as
        /// pressing keys.
        /// </summary>
        static List<Keys> PressedKeys => (List<Keys>)typeof(Keyboard).GetField("_keys", All).GetValue(null);

        /// <summary>
        /// Setting buttons replaces the whole mask, so only one button is down at a time.
        /// </summary>
        public void Down(uint button = 1)
        {
            buttons = button;
            Frames(1);
        }

        public void Up()
        {
            buttons = 0;
            Frames(1);
        }

        public void Wheel(int change)
        {
            FieldInfo scroll = typeof(Mouse).GetField("ScrollY", All);
            // The wheel value is a running total, so the change is added to it. The tests use 120
            // per notch.
            scroll.SetValue(null, (int)scroll.GetValue(null) + change);
            Frames(1);
        }

        public void Hold(Keys key)
        {
            // Hold runs no frame, so the caller has to run frames. Adding a key twice puts it in
            // the list twice, and Release removes only one copy.
            PressedKeys.Add(key);
        }

        public void Release(Keys key)
        {
            PressedKeys.Remove(key);
        }

        public void Press(Keys key)
        {
            // The key is down for one frame and up for the next, so both the press and the release
            // are seen.
            Hold(key);
            Frames(1);
            Release(key);
            Frames(1);
        }

        public void Dispose()
        {
            Game.Dispose();
            // The working directory moves back first, so the folder being deleted is no longer in
            // use.
            Directory.SetCurrentDirectory(oldFolder);
            Directory.Delete(Folder, true);
        }
    }
}
