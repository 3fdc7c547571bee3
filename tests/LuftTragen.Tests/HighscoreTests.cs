/*
 * xUnit tests for the highscore screen and for where HighscoreManager puts a new score. The first
 * test jumps a game to its last wave, reaches the highscore screen, types a name with a Backspace
 * correction, and checks the entry in memory, in Bin\highscore.ini and again after a restart.
 * Insert seeds an eleven-entry list in a throwaway folder, adds one score and reads the names back
 * in order, so the other two tests can check placement and ties by string. Private fields are
 * reached by name through Session.Get.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuftTragen.Managers;
using LuftTragen.States;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LuftTragen.Tests
{
    public class HighscoreTests
    {
        /// <summary>
        /// Reads the state's private highscore manager, then its highscoreList, keyed by place as
        /// "0", "1" and so on.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> List(HighscoreState state)
        {
            return Session.Get<Dictionary<string, Dictionary<string, string>>>(Session.Get<HighscoreManager>(state, "highscore"), "highscoreList");
        }

        [Fact]
        public void AfterAGameTheNamedScoreIsSavedAndShownFromTheMenu()
        {
            using (Session session = new Session(Session.Settings()))
            {
                session.StartGame();
                // Index 4 is the last of the five waves WaveManager.initalize adds.
                Session.Get<WaveManager>(session.State, "waveManager").currentWave = 4;
                session.Frames(1);
                session.Press(Keys.Space);
                session.Frames(1);
                session.Press(Keys.Escape);
                HighscoreState highscore = Assert.IsType<HighscoreState>(session.State);
                // X is typed and then removed by Back, so the name ends up as the letters without
                // it.
                foreach (Keys key in new[] { Keys.A, Keys.N, Keys.X, Keys.Back, Keys.N, Keys.A, Keys.Enter })
                {
                    session.Press(key);
                }
                Assert.Equal("ANNA", List(highscore)["0"]["name"]);
                // 1000 is what HighscoreState.Initialize's formula gives for the figures this game
                // saved.
                Assert.Equal("1000", List(highscore)["0"]["score"]);
                Assert.Contains("name=ANNA", File.ReadAllLines("Bin\\highscore.ini"));
                // Lands on the back button, whose top-left is (100, 650).
                session.Click(150, 670);
                session.Frames(1);
                Assert.IsType<MenuState>(session.State);

                session.Restart();
                // Hits the menu's highscore button, at y 380 to start with.
                session.Click(640, 410);
                highscore = Assert.IsType<HighscoreState>(session.State);
                Assert.Equal("ANNA", List(highscore)["0"]["name"]);
                Assert.Equal("0%", List(highscore)["0"]["accuracy"]);
                int count = List(highscore).Count;
                // Opened from the menu, no score is waiting, so Enter must not add an entry; the
                // count is the check.
                session.Press(Keys.Enter);
                Assert.Equal(count, List(highscore).Count);
                session.Press(Keys.Escape);
                Assert.IsType<MenuState>(session.State);
            }
        }

        // a saved list of these scores (N0, N1, ... padded with zeros to eleven), then a new score: the names in order
        static string Insert(int score, params int[] scores)
        {
            // The working folder is switched because the manager reads and writes
            // Bin\highscore.ini relative to it.
            string old = Directory.GetCurrentDirectory();
            string folder = Directory.CreateTempSubdirectory("highscore").FullName;
            Directory.SetCurrentDirectory(folder);
            try
            {
                Directory.CreateDirectory("Bin");
                List<string> lines = new List<string>();
                for (int i = 0; i < 11; i++)
                {
                    // Entry i gets scores[i] when given, else 0, so Insert(90, 100, 80, 60) seeds
                    // 100, 80, 60 and then eight zeros.
                    lines.AddRange(new[] { "[" + i + "]", "name=N" + i, "score=" + (i < scores.Length ? scores[i] : 0), "accuracy=0%", "bearskilled=0", "smartbombsleft=0" });
                }
                File.WriteAllLines("Bin\\highscore.ini", lines);

                HighscoreManager manager = new HighscoreManager();
                manager.Initialize();
                manager.Name = "NEW";
                manager.score = score;
                manager.scoreString = score.ToString();
                manager.AddScore();
                manager.Save();

                // A fresh manager reads the saved file, so the result reflects Save and not only
                // the list in memory.
                manager = new HighscoreManager();
                manager.Initialize();
                return string.Join(" ", Session.Get<Dictionary<string, Dictionary<string, string>>>(manager, "highscoreList").Values.Select(entry => entry["name"]));
            }
            finally
            {
                // The old folder is restored before the delete, so the temp folder is not the
                // current one when it is removed.
                Directory.SetCurrentDirectory(old);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ANewScoreTakesItsPlaceByScore()
        {
            // 90 lands below 100 and above 80; all eleven old names stay, so the list grows to
            // twelve. The last case shows a score below every one of eleven full entries is not
            // added.
            Assert.Equal("N0 NEW N1 N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(90, 100, 80, 60));
            Assert.Equal("N0 N1 NEW N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(70, 100, 80, 60));
            Assert.Equal("NEW N0 N1 N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(200, 100, 80, 60));
            Assert.Equal("N0 N1 N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(10, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100));
        }

        [Fact]
        public void ATiedScoreGoesBeforeTheOldOneAndLosesNone()
        {
            // 80 ties N1 and goes before it; 50 ties N0 and takes first place.
            Assert.Equal("N0 NEW N1 N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(80, 100, 80, 60));
            Assert.Equal("NEW N0 N1 N2 N3 N4 N5 N6 N7 N8 N9 N10", Insert(50, 50));
        }
    }
}
