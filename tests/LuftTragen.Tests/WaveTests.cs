/*
 * Checks the bears and waves inside a real GameState, started through Session and read through
 * private fields by reflection. Tests move bears, set tile hitpoints, ammo or the wave index by
 * hand, then run frames until a condition holds and check the result. They cover how a bear breaks
 * a tile, how bullets kill, smart bombs and the wave and weapon rewards, the pause menu, and the
 * ends of a game: game over and victory, both of which write Bin\temp.ini and lead on to the
 * highscore screen.
 */
using System.IO;
using LuftTragen.Entity;
using LuftTragen.Managers;
using LuftTragen.Managers.Misc;
using LuftTragen.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LuftTragen.Tests
{
    public class WaveTests
    {
        [Fact]
        public void BearsComeToTheRoofAndBreakItsTiles()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                WaveManager waves = Session.Get<WaveManager>(game, "waveManager");
                Tile corner = Session.Get<TileManager>(game, "skyscraper").TileArray[0, 0];
                // All 4 bears of the first wave start outside the 1280x720 screen.
                Assert.Equal(4, waves.waves[0].enemies.Count);
                foreach (Entity.Entity enemy in waves.waves[0].enemies)
                {
                    Assert.False(new Rectangle(0, 0, 1280, 720).Contains(enemy.position));
                }

                Entity.Entity bear = waves.waves[0].enemies[0];
                // Placing the bear 60 pixels left of the corner tile and clearing its old target
                // makes it choose a new tile. With 2 hitpoints, the tile takes two separate hits
                // to break.
                bear.position = corner.position - new Vector2(60, 0);
                bear.lastTileTarget = null;
                corner.hitpoints = 2;
                // A bear that stops moving is expected to have reached its target and to be
                // attacking it.
                session.Until(() => !bear.movable, 2);
                Assert.Same(corner, bear.lastTileTarget);
                session.Until(() => corner.hitpoints == 1, 2);
                // At 1 hitpoint the tile still stands.
                Assert.True(corner.exist);
                session.Until(() => !corner.exist, 2);
                session.Frames(1);
                // One frame after the tile is gone, the bear is moving again and has picked
                // another tile that still exists.
                Assert.True(bear.movable);
                Assert.True(bear.lastTileTarget.exist);
            }
        }

        [Fact]
        public void BulletsHurtAndKillBears()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                Player player = Session.Get<Player>(game, "player");
                Entity.Entity bear = Session.Get<WaveManager>(game, "waveManager").waves[0].enemies[0];
                // The bear stands 150 pixels straight above the player, and speed 0 keeps it in
                // the line of fire.
                bear.position = player.position - new Vector2(0, 150);
                bear.speed = 0;
                session.Point((int)player.position.X, 0);
                session.Down();
                session.Until(() => player.shotsHit == 1, 3);
                Assert.True(bear.isAlive);
                // The first hit marks the bear as hit but does not kill it.
                Assert.True(bear.hit);
                session.Until(() => !bear.isAlive, 3);
                session.Up();
                Assert.Equal(1, player.bearskilled);
                Assert.Equal(2, player.shotsHit);
                // Two pistol hits kill the bear, and the test expects an accuracy of exactly 100.
                Assert.Equal(100f, player.Accuracy());
            }
        }

        [Fact]
        public void SmartBombsClearWavesThatBringTheNextWithAPowerUp()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                Player player = Session.Get<Player>(game, "player");
                WaveManager waves = Session.Get<WaveManager>(game, "waveManager");
                session.Press(Keys.Space);
                // One Space press kills every bear of the current wave at once.
                Assert.All(waves.waves[0].enemies, enemy => Assert.False(enemy.isAlive));
                Assert.Equal(2, player.bombs);
                Assert.Equal(1, waves.currentWave);
                // Clearing wave 0 brings wave 1 and the machine gun with 30 ammo, while the
                // shotgun is still empty.
                Assert.Equal(1, player.newWeapon);
                Assert.Equal(30, player.weaponList[1].ammo);
                Assert.Equal(0, player.weaponList[2].ammo);
                // The private smartBombRun counter is expected to reach 0 before the next wave is
                // checked. One more frame then fills wave 1 with 7 bears.
                session.Until(() => Session.Get<int>(player, "smartBombRun") == 0, 3);
                session.Frames(1);
                Assert.Equal(7, waves.waves[1].enemies.Count);

                session.Press(Keys.Space);
                // The second bomb unlocks the shotgun with 12 ammo.
                Assert.Equal(2, player.newWeapon);
                Assert.Equal(12, player.weaponList[2].ammo);
                session.Press(Keys.Space);
                // The third bomb reaches wave 3 and gives the bazooka 5 ammo, which leaves no
                // bombs.
                Assert.Equal(3, waves.currentWave);
                Assert.Equal(5, player.weaponList[3].ammo);
                session.Frames(1);
                session.Press(Keys.Space);
                Assert.Equal(0, player.bombs);
                // With 0 bombs, Space changes nothing: the count stays 0, the wave stays 3 and its
                // bears live on.
                Assert.Equal(3, waves.currentWave);
                Assert.Contains(waves.waves[3].enemies, enemy => enemy.isAlive);
            }
        }

        [Fact]
        public void PauseStopsTheGameAndItsMenuResumesOrLeaves()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                Entity.Entity bear = Session.Get<WaveManager>(game, "waveManager").waves[0].enemies[0];
                SoundManager sound = Session.Get<SoundManager>(game, "soundManager");
                // Esc pauses the game, so the bear must not move over the next 10 frames.
                session.Press(Keys.Escape);
                Vector2 paused = bear.position;
                session.Frames(10);
                Assert.Equal(paused, bear.position);
                session.Press(Keys.P);
                // P resumes. Press runs two frames, which is enough for the bear to move.
                Assert.NotEqual(paused, bear.position);

                session.Press(Keys.P);
                Assert.True(Session.Get<bool>(game, "pause"));
                // While paused, a click at (600, 320) is expected to resume.
                session.Click(600, 320);
                Assert.False(Session.Get<bool>(game, "pause"));

                Assert.True(sound.isMusicPlaying());
                session.Press(Keys.Escape);
                // A click at (600, 490) in the pause menu leaves for the menu, and the music
                // stops.
                session.Click(600, 490);
                session.Frames(1);
                Assert.IsType<MenuState>(session.State);
                Assert.False(sound.isMusicPlaying());
            }
        }

        [Fact]
        public void TheGameIsOverWhenABearBreaksTheTileUnderThePlayer()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                Player player = Session.Get<Player>(game, "player");
                Tile under = Session.Get<TileManager>(game, "skyscraper").TileArray[2, 2];
                // Tile [2, 2] is the one under the player at the start, and the test checks this
                // before relying on it.
                Assert.True(under.tileRec.Intersects(player.rec));
                Entity.Entity bear = Session.Get<WaveManager>(game, "waveManager").waves[0].enemies[0];
                bear.position = under.position;
                bear.lastTileTarget = null;
                // With 1 hitpoint, the bear's first hit breaks the tile and the player falls.
                under.hitpoints = 1;
                session.Until(() => !player.isAlive, 3);
                // Right after the player dies the state is still GameState. GameOverState only
                // follows some time later, within 5 seconds.
                Assert.IsType<GameState>(session.State);
                session.Until(() => session.State is GameOverState, 5);
                // Bin\temp.ini holds the run's stats, in this order, for the highscore screen.
                Assert.Equal(new[] { "[game]", "bearskilled=0", "accuracy=0", "smartbombsleft=3" }, File.ReadAllLines("Bin\\temp.ini"));
                session.Press(Keys.Escape);
                Assert.IsType<HighscoreState>(session.State);
            }
        }

        [Fact]
        public void ClearingTheLastWaveIsAVictory()
        {
            using (Session session = new Session(Session.Settings()))
            {
                GameState game = session.StartGame();
                WaveManager waves = Session.Get<WaveManager>(game, "waveManager");
                // Jumping to the last wave by hand, with one frame to load it, brings a BossBear.
                waves.currentWave = waves.waves.Count - 1;
                session.Frames(1);
                Assert.Contains(waves.waves[waves.currentWave].enemies, enemy => enemy is Entity.Bears.BossBear);
                session.Press(Keys.Space);
                session.Frames(1);
                // One bomb clears the last wave and leads to VictoryState, and the file records
                // the 2 bombs left.
                Assert.IsType<VictoryState>(session.State);
                Assert.Equal("smartbombsleft=2", File.ReadAllLines("Bin\\temp.ini")[3]);
                session.Press(Keys.Escape);
                Assert.IsType<HighscoreState>(session.State);
            }
        }
    }
}
