/*
 * Drives the player through a real game: each test opens a fresh Session, goes from the menu into
 * a GameState and reads the game's private fields by reflection. It then feeds keys, cursor moves
 * and clicks frame by frame and asserts on position, rotation, ammo, bullets and weapon choice.
 * Weapon slots are read by index: going by the test names, 0 is the pistol, 1 the machine gun, 2
 * the shotgun and 3 the bazooka. At the start E leaves the selection on slot 0, so tests that need
 * another weapon first give it ammo or clips directly.
 */
using System;
using LuftTragen.Entity;
using LuftTragen.Managers;
using LuftTragen.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace LuftTragen.Tests
{
    public class PlayerTests
    {
        // holds the left button until the current weapon has fired
        static void Shoot(Session session, Player player)
        {
            // Any change in ammo ends the wait, so a reload that refills the magazine would end it
            // too. If the weapon never fires within 3 seconds, Until fails the test.
            int ammo = player.weaponList[player.currentWeapon].ammo;
            session.Down();
            session.Until(() => player.weaponList[player.currentWeapon].ammo != ammo, 3);
            session.Up();
        }

        [Fact]
        public void WalksWithinTheRoofFacingTheCursor()
        {
            using (Session session = new Session(Session.Settings()))
            {
                States.GameState game = session.StartGame();
                Player player = Session.Get<Player>(game, "player");
                Rectangle roof = Session.Get<TileManager>(game, "skyscraper").SkyscraperRectangle;
                // The start is copied because Vector2 is a struct, so later moves of the player do
                // not change it.
                Vector2 start = player.position;

                session.Hold(Keys.D);
                session.Frames(60);
                session.Release(Keys.D);
                Assert.True(player.position.X > start.X);
                // Moving right for 60 frames is expected to stop at the roof's right edge, with 3
                // pixels of slack. The check uses position plus origin.
                Assert.True(player.position.X + player.origin.X <= roof.Right + 3);
                session.Hold(Keys.W);
                session.Frames(60);
                session.Release(Keys.W);
                Assert.True(player.position.Y < start.Y);
                // Moving up is checked the same way against the roof's top edge.
                Assert.True(player.position.Y + player.origin.Y >= roof.Top - 3);

                session.Point(100, 100);
                Vector2 away = player.position - new Vector2(100, 100);
                // The expected angle is that of the vector from the cursor to the player, not the
                // reverse, compared to 3 decimal places.
                Assert.Equal(Math.Atan2(away.Y, away.X), player.rotation, 3);
            }
        }

        [Fact]
        public void APistolShotFliesToTheCursorAndEndsOffScreen()
        {
            using (Session session = new Session(Session.Settings()))
            {
                Player player = Session.Get<Player>(session.StartGame(), "player");
                // The cursor sits straight above the player, so the shot should keep the player's
                // X.
                session.Point((int)player.position.X, 50);
                Shoot(session, player);
                Weapons pistol = player.weaponList[0];
                // 9 rounds after one shot fits the 10 that a full reload restores in the next
                // test.
                Assert.Equal(9, pistol.ammo);
                Assert.Equal(1, player.shotsFired);
                Bullet bullet = Assert.Single(pistol.magazine);
                session.Frames(5);
                Assert.True(bullet.pos.Y < player.position.Y - 20);
                // A precision of 0 compares the X values after rounding to whole pixels.
                Assert.Equal(player.position.X, bullet.pos.X, 0);
                session.Until(() => !bullet.isAlive, 3);
                // The bullet is expected to die only after passing the top of the screen.
                Assert.True(bullet.pos.Y < 0);
            }
        }

        [Fact]
        public void ReloadingTakesTheReloadTimeAndUsesAClipButNotThePistols()
        {
            using (Session session = new Session(Session.Settings()))
            {
                Player player = Session.Get<Player>(session.StartGame(), "player");
                Weapons pistol = player.weaponList[0];
                session.Point(600, 50);
                Shoot(session, player);
                // Button 4 is the right button, which starts the reload.
                session.Click(600, 50, 4);
                Assert.True(player.isReloading);
                session.Until(() => !player.isReloading, 3);
                Assert.Equal(10, pistol.ammo);
                // After the reload the pistol's clip count is expected to read -3.
                Assert.Equal(-3, pistol.clips);

                // an empty magazine reloads on the next shot
                Weapons machineGun = player.weaponList[1];
                // With 0 ammo but 2 clips, E is still expected to select this weapon.
                machineGun.ammo = 0;
                machineGun.clips = 2;
                session.Press(Keys.E);
                Assert.Equal(1, player.currentWeapon);
                session.Down();
                // Holding the button on an empty magazine should start a reload instead of firing.
                session.Until(() => player.isReloading, 2);
                session.Up();
                // The clock starts only after the Up frame, so the measured time is a little
                // shorter than the real reload. The 100 ms slack on reloadTime, which is compared
                // as milliseconds, covers that.
                DateTime start = DateTime.Now;
                session.Until(() => !player.isReloading, 3);
                Assert.True((DateTime.Now - start).TotalMilliseconds > machineGun.reloadTime - 100);
                Assert.Equal(30, machineGun.ammo);
                // One clip is used: 2 becomes 1, and the magazine fills to 30.
                Assert.Equal(1, machineGun.clips);
            }
        }

        [Fact]
        public void QEAndTheWheelSwitchAmongWeaponsWithAmmo()
        {
            using (Session session = new Session(Session.Settings()))
            {
                Player player = Session.Get<Player>(session.StartGame(), "player");
                session.Press(Keys.E);
                // Only the pistol has ammo at the start, so E stays on slot 0.
                Assert.Equal(0, player.currentWeapon);

                player.weaponList[2].ammo = 12;
                player.weaponList[3].ammo = 5;
                session.Press(Keys.E);
                // E skips slot 1, which has no ammo, and goes from 0 to 2.
                Assert.Equal(2, player.currentWeapon);
                session.Press(Keys.E);
                Assert.Equal(3, player.currentWeapon);
                session.Press(Keys.Q);
                Assert.Equal(2, player.currentWeapon);
                session.Wheel(120);
                // A wheel change of +120 moves forward one weapon and -120 moves back one.
                Assert.Equal(3, player.currentWeapon);
                session.Wheel(-120);
                Assert.Equal(2, player.currentWeapon);

                // a spent weapon gives way
                player.weaponList[2].ammo = 0;
                session.Frames(2);
                // Once the selected shotgun's ammo is 0, the selection falls back to the pistol
                // within two frames.
                Assert.Equal(0, player.currentWeapon);
            }
        }

        [Fact]
        public void TheShotgunFiresThreePelletsForOneAmmo()
        {
            using (Session session = new Session(Session.Settings()))
            {
                Player player = Session.Get<Player>(session.StartGame(), "player");
                player.weaponList[2].ammo = 12;
                session.Press(Keys.E);
                session.Point(600, 50);
                Shoot(session, player);
                // One trigger pull uses one ammo but puts 3 bullets in the magazine, and
                // shotsFired counts all 3.
                Assert.Equal(11, player.weaponList[2].ammo);
                Assert.Equal(3, player.weaponList[2].magazine.Count);
                Assert.Equal(3, player.shotsFired);
            }
        }

        [Fact]
        public void TheBazookaRocketHomesOnABear()
        {
            using (Session session = new Session(Session.Settings()))
            {
                States.GameState game = session.StartGame();
                Player player = Session.Get<Player>(game, "player");
                Entity.Entity bear = Session.Get<WaveManager>(game, "waveManager").waves[0].enemies[0];
                // The bear sits 90 pixels right of the player's line of fire, and speed 0 keeps it
                // there. A rocket fired straight up can only hit it by turning.
                bear.position = new Vector2(player.position.X + 90, player.position.Y - 150);
                bear.speed = 0;
                player.weaponList[3].ammo = 5;
                session.Press(Keys.Q);
                // Q from slot 0 goes back to 3, passing the empty slots.
                Assert.Equal(3, player.currentWeapon);
                session.Point((int)player.position.X, 0);
                Shoot(session, player);
                Bullet rocket = Assert.Single(player.weaponList[3].magazine);
                Assert.True(rocket.isBazooka);
                session.Until(() => !rocket.isAlive, 3);
                // Marked bear and one hit show that the rocket reached the bear.
                Assert.True(bear.marked);
                Assert.Equal(1, player.shotsHit);
            }
        }
    }
}
