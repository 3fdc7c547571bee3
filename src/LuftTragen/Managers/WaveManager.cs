using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LuftTragen.Entity;
using LuftTragen.Entity.Bears;
using LuftTragen.Managers.Misc;
using LuftTragen.Misc;

namespace LuftTragen.Managers
{
    /// <summary>
    /// Holds the fixed list of waves and which one is being fought; the bears of a wave are spawned
    /// on its first update.
    /// </summary>
    class WaveManager
    {
        /// <summary>
        /// The waves, the last one brings the boss
        /// </summary>
        public List<Wave> waves;
        public int currentWave;

        private Rectangle area; //the area around the roof
        private Random random = new Random();

        /// <summary>
        /// makes the waves
        /// </summary>
        /// <param name="area">the area around the roof that the bears come to</param>
        public void initalize(Rectangle area)
        {
            this.area = area;
            currentWave = 0;

            waves = new List<Wave>();
            waves.Add(new Wave(4, 0, 0, 0));
            waves.Add(new Wave(5, 2, 0, 0));
            waves.Add(new Wave(4, 3, 2, 0));
            waves.Add(new Wave(5, 4, 3, 0));
            // The count of waves sets the end: update returns true once the wave at index
            // waves.Count - 1 is cleared.
            waves.Add(new Wave(4, 4, 3, 1));
        }

        /// <summary>
        /// moves the bears of the current wave, lets the bullets hit them, and starts the next wave when they are all dead
        /// </summary>
        /// <returns>true when the last wave is cleared</returns>
        public bool update(GameTime gameTime, Game game, TileManager skyscraper, Player player)
        {
            Wave wave = waves[currentWave];

            // An empty list means this wave hasn't spawned yet; dead bears stay in the list, so it
            // spawns only once.
            if (wave.enemies.Count == 0)
            {
                spawn(wave, game);
            }

            foreach (Entity.Entity enemy in wave.enemies)
            {
                if (enemy.isAlive == true)
                {
                    enemy.update(gameTime, skyscraper);
                }
            }

            //the bullets that meet a bear hurt it
            foreach (Weapons weapon in player.weaponList)
            {
                foreach (Bullet bullet in weapon.magazine)
                {
                    foreach (Entity.Entity enemy in wave.enemies)
                    {
                        // A bullet stops at its first hit, so one bullet can't hurt two bears.
                        if (bullet.isAlive == true && enemy.isAlive == true && bullet.CollisionBox.Intersects(enemy.CollisionBox))
                        {
                            bullet.isAlive = false;
                            enemy.hit = true;
                            enemy.hitpoints--;
                            player.shotsHit++;
                            if (enemy.hitpoints <= 0)
                            {
                                enemy.isAlive = false;
                                player.bearskilled++;
                            }
                        }
                    }
                }
            }

            foreach (Entity.Entity enemy in wave.enemies)
            {
                if (enemy.isAlive == true)
                {
                    return false;
                }
            }

            if (currentWave == waves.Count - 1)
            {
                return true;
            }

            //next wave, and a power-up: machine gun, shotgun, bazooka in turn
            currentWave++;
            // Waves 1, 2, 3, 4 give power-ups 1, 2, 3, 1; the value indexes weaponList, so it
            // needs entries up to 3.
            player.newWeapon = (currentWave - 1) % 3 + 1;
            // Restarts the time for which GameState shows the power-up icon.
            player.newWeaponCount = 0;
            Weapons newWeapon = player.weaponList[player.newWeapon];
            newWeapon.ammo = newWeapon.maxammo;
            newWeapon.clips = 2;
            return false;
        }

        //the bears come from outside the screen, all around the roof
        private void spawn(Wave wave, Game game)
        {
            for (int i = 0; i < wave.bears; i++)
            {
                wave.enemies.Add(new Bear(game));
            }
            for (int i = 0; i < wave.fastBears; i++)
            {
                wave.enemies.Add(new FastBear(game));
            }
            for (int i = 0; i < wave.heavyBears; i++)
            {
                wave.enemies.Add(new HeavyBear(game));
            }
            for (int i = 0; i < wave.bossBears; i++)
            {
                wave.enemies.Add(new BossBear(game));
            }

            Vector2 center = new Vector2(area.Center.X, area.Center.Y);
            foreach (Entity.Entity enemy in wave.enemies)
            {
                //800 is further than the corners of the screen
                double angle = random.NextDouble() * MathHelper.TwoPi;
                // Example: angle 0 puts the bear 800 pixels right of the centre.
                enemy.position = center + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * 800;
            }
        }
    }
}
