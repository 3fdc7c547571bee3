/*
 * Holds one shot's position, direction and sprite. initialize places it at the player's position
 * with the given direction and the player's facing. Each update moves it by direction times speed
 * times elapsed seconds and rebuilds its box at the new position. A bazooka bullet inside the
 * screen area steers instead: it heads for the lowest-indexed marked live bear of the current
 * wave. If no bear is marked, it picks a random live bear whose box meets a 200 by 200 square
 * around it, marks that bear and aims at it. Because the mark is kept on the Entity, later bazooka
 * bullets follow marked bears without searching.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Entity;
using LuftTragen.Managers;


namespace LuftTragen.Misc
{
    //this class is for the created bullets
    //moves in a straigt line at an angel determind by the playerpos and mousepos at time of shot
    
    class Bullet
    {
        /// <summary>
        /// Single-frame sprite built from texture in initialize; GameState sets its Origin to the
        /// texture centre before drawing it.
        /// </summary>
        public AnimatedSprite animatedTexture;
        public Texture2D texture;//it will kinda be a slug tail thing
        public Vector2 pos;
        public float speed;
        /// <summary>
        /// Rebuilt after every move with its top-left corner at pos and the full texture size.
        /// </summary>
        public Rectangle CollisionBox;
        public bool isAlive;
        public bool isBazooka;
        /// <summary>
        /// Index into the current wave's enemies of the bear this bullet marked; initialize sets -1
        /// to mean none yet.
        /// </summary>
        public int myBear;
        /// <summary>
        /// Set in update when a marked, live bear exists in the current wave.
        /// </summary>
        public bool gotMark;
        public Vector2 direction;//the direction the bullet travels in

        public float rotation;

        
        private Entity.Entity ThisBear;

        //will be used to set the locationetc for all the bullets right after they are being created
        public void initialize(Texture2D playerTexture, Vector2 playerPosition, Texture2D texture, Vector2 directionToMouse, float Speed, Entity.Player player)
        {
            
            this.texture = texture;
            this.animatedTexture = new AnimatedSprite(Vector2.Zero, 1f, 1f);
            this.animatedTexture.Load(texture, 1, 1, false);
            speed = Speed;
            pos = playerPosition;
            direction = directionToMouse;
            CollisionBox = new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height);
            isAlive = true;
            myBear = -1;
            // Starts as the player's facing; later only the branch that marks a new bear changes
            // it.
            rotation = player.rotation; 
        }

        //moves the bullet
        //a bazooka bullet inside the screen follows a marked bear, or marks a random bear close to it
        public void update(GameTime gametime, WaveManager WaveManager)
        {
            if (isAlive )
            {

                // Non-bazooka bullets, and bazooka bullets outside the area from -10 to 1350
                // across and -10 to 750 down, fly straight and skip all targeting. With speed 600
                // and 0.016 s elapsed, the bullet moves 9.6 units along direction.
                if (!isBazooka || pos.X < -10 || pos.Y < -10 || pos.X > 1350 || pos.Y > 750)
                {
                    pos += direction * speed * (float)gametime.ElapsedGameTime.TotalSeconds;
                    CollisionBox = new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height);
                    return;
                }

                int i = 0;
                gotMark = false;

                // With no wave manager or no enemy list there is nothing to steer toward, so the
                // bullet keeps its heading.
                if (WaveManager == null || WaveManager.waves[WaveManager.currentWave].enemies == null)
                {
                    pos += direction * speed * (float)gametime.ElapsedGameTime.TotalSeconds;
                    CollisionBox = new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height);
                    return;
                }

                // Walks from the last enemy down to index 0, so i ends on the lowest index that is
                // both marked and alive; with marked live bears at 2 and 5, i becomes 5 and then
                // 2.
                for (int j = WaveManager.waves[WaveManager.currentWave].enemies.Count; j != 0; j--)
                {
                    if (WaveManager.waves[WaveManager.currentWave].enemies[j - 1].marked == true && WaveManager.waves[WaveManager.currentWave].enemies[j - 1].isAlive == true)
                    {
                        i = j - 1;
                        gotMark = true;
                    }
                }

                if (gotMark == true)
                {
                    // pos minus the bear's position, normalised and negated, is the unit vector
                    // from bullet to bear; it is rebuilt every frame so the bullet tracks a moving
                    // bear, while rotation is left as it was.
                    direction = pos - WaveManager.waves[WaveManager.currentWave].enemies[i].position;
                    direction.Normalize();
                    direction = direction * -1;
                    pos += direction * speed * (float)gametime.ElapsedGameTime.TotalSeconds;
                    CollisionBox = new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height);
                    //completely ignore other bears
                    return;
                }

                // Search square of 200 by 200 centred on the bullet; at pos (300, 400) it spans X
                // 200 to 400 and Y 300 to 500.
                Rectangle collarea = new Rectangle();

                int posX = (int)pos.X;
                int posY = (int)pos.Y;

                collarea.Height = 200;
                collarea.Width = 200;
                collarea.X = posX - collarea.Height / 2;
                collarea.Y = posY - collarea.Width / 2;

                // Counts live bears only so the search is skipped when the wave has none alive.
                int enemyCount = 0;

                foreach (Entity.Entity enemy in WaveManager.waves[WaveManager.currentWave].enemies)
                {
                    if (enemy.isAlive == true)
                    {
                        enemyCount += 1;
                    }
                }
                // Zero-filled, so a zero entry stands both for a bear outside the square and for
                // bear 0; found bears store their own index.
                int[] bearIndex = new int[WaveManager.waves[WaveManager.currentWave].enemies.Count];

                bool bearWasFound = false;

                if (enemyCount != 0)
                {
                    for (int j = WaveManager.waves[WaveManager.currentWave].enemies.Count; j != 0; j--)
                    {
                        // A bear qualifies when it is alive and its collision box meets the search
                        // square.
                        if (collarea.Intersects(WaveManager.waves[WaveManager.currentWave].enemies[j - 1].CollisionBox) && WaveManager.waves[WaveManager.currentWave].enemies[j - 1].isAlive == true )
                        {

                            bearIndex[j - 1] = j - 1;

                            bearWasFound = true;

                        }

                    }
                    if (bearWasFound == true)
                    {
                        Random rnd = new Random();
                        // Draws a random slot among all enemies, not just the found ones, and
                        // retries while the slot holds zero.
                        int rndValue = rnd.Next(bearIndex.Length);


                        while (bearIndex[rndValue] == 0)
                        {

                            // If bear 0's box meets the square, a zero slot is accepted and index
                            // 0 selects bear 0; otherwise a found bear has an index of 1 or more,
                            // so a nonzero slot exists and the loop ends.
                            if (collarea.Intersects(WaveManager.waves[WaveManager.currentWave].enemies[0].CollisionBox))
                            {

                                break;
                            }
                            rndValue = rnd.Next(bearIndex.Length);
                        }

                        int j = bearIndex[rndValue];

                        ThisBear = WaveManager.waves[WaveManager.currentWave].enemies[j];
                        ThisBear.marked = true; // this bear will now be targeted by the bazooka bullets

                        myBear = j;

                        // Aims once at the newly marked bear; while that bear stays marked and
                        // alive, later frames take the marked-bear branch instead.
                        direction = pos - ThisBear.position;
                        direction.Normalize();
                        direction = direction * -1;

                        WaveManager.waves[WaveManager.currentWave].enemies[j] = ThisBear;

                        // Atan2 of bullet minus bear gives the angle of the vector from the bear
                        // back to the bullet; it is set only when a bear is newly marked.
                        Vector2 magnitude = pos - ThisBear.position;
                        rotation = (float)Math.Atan2(magnitude.Y, magnitude.X);

                    }
                }

                // Reached when no bear is marked; if none was found in the square, the bullet
                // keeps its previous direction.
                pos += direction * speed * (float)gametime.ElapsedGameTime.TotalSeconds;
                CollisionBox = new Rectangle((int)pos.X, (int)pos.Y, texture.Width, texture.Height);
                
            }


                
        }



    }
}
