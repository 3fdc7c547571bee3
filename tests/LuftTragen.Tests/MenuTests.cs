/*
 * xUnit tests for the main menu and the screens it opens: window size at start, each button's
 * target screen, Exit, the credits screen's page and back buttons, and the intro's two ways of
 * ending. Each test runs a fresh Session and reads its current state; clicks use x 640 and a y 30
 * pixels below each button's top in MenuState.
 */
using System;
using LuftTragen.States;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LuftTragen.Tests
{
    public class MenuTests
    {
        [Fact]
        public void TheGameStartsOnTheMenuInA1280x720Window()
        {
            using (Session session = new Session(Session.Settings()))
            {
                Assert.IsType<MenuState>(session.State);
                // 1280 by 720 windowed is what a default settings file gives.
                Assert.Equal(1280, session.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, session.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.False(session.Game.GraphicsDevice.PresentationParameters.IsFullScreen);
            }
        }

        [Theory]
        [InlineData(250, typeof(VideoState))]
        [InlineData(330, typeof(OptionState))]
        [InlineData(410, typeof(HighscoreState))]
        [InlineData(490, typeof(CreditsState))]
        public void EachMenuButtonLeadsToItsScreen(int y, Type screen)
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.Click(640, y);
                session.Frames(1);
                Assert.IsType(screen, session.State);
            }
        }

        [Fact]
        public void ExitEndsTheGame()
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.Point(640, 570);
                session.Down();
                // Exiting is checked right after Down, with no Frames call between.
                Assert.True(session.Exiting);
            }
        }

        [Fact]
        public void CreditsNextBackExitAndEsc()
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.Click(640, 490);
                CreditsState credits = Assert.IsType<CreditsState>(session.State);
                session.Click(700, 670);
                // whichBackground is the credits page index; the next click brings it back to 0.
                Assert.Equal(1, Session.Get<int>(credits, "whichBackground"));
                session.Click(420, 670);
                Assert.Equal(0, Session.Get<int>(credits, "whichBackground"));
                session.Click(120, 670);
                session.Frames(1);
                Assert.IsType<MenuState>(session.State);

                session.Click(640, 490);
                session.Press(Keys.Escape);
                Assert.IsType<MenuState>(session.State);
            }
        }

        [Fact]
        public void TheIntroEndsByItselfOrOnEscIntoAnUnpausedGame()
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.Click(640, 250);
                Assert.IsType<VideoState>(session.State);
                // The intro is still shown after 30 frames; Until then allows up to 5 for the 3000
                // ms in VideoState to run out.
                session.Frames(30);
                Assert.IsType<VideoState>(session.State);
                session.Until(() => session.State is GameState, 5);

                session.Restart();
                GameState game = session.StartGame();
                session.Frames(2);
                // VideoState moves on when Escape is let go, not pressed, so the game that follows
                // should not be paused by it.
                Assert.False(Session.Get<bool>(game, "pause"));
            }
        }
    }
}
