/*
 * Drives the player character, and initalize must run before Update or draw because it loads the
 * textures, weapons and animations they use. Each Update moves the player with WASD inside the
 * skyscraper rectangle and undoes the move if the hitbox overlaps a tile whose exist is false. It
 * then handles firing and reloading, weapon cycling, the Space smart bomb, and death on
 * overlapping tiles that no longer exist. Weapons live in weaponList and are indexed by
 * currentWeapon. The smart bomb overlay is a two-phase sequence in smartBombRun: Update advances
 * its frames and draw changes the phases.
 */
using LuftTragen.Managers;
using LuftTragen.Managers.Misc;
using LuftTragen.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace LuftTragen.Entity
{
    class Player : PlayerEntity
    {
        public Texture2D currentTexture, bazookaBullet, bazookaIkon, machinegunBullet, machinegunIkon, shutgunBullet, shutgunIkon, gunBullet, gunIkon, spacemanIdle, spacemanAttack, spacemanDeath, spacemanWalk;
        public AnimatedSprite currentAnimatedTexture;
        /// <summary>
        /// Filled in initalize in a fixed order, so Update relies on index 0 idle, 1 walk, 2 attack
        /// and 3 death.
        /// </summary>
        public List<AnimatedSprite> animatedTextures;
        /// <summary>
        /// Reset by initalize; bombs starts at 3 and each Space press uses one, and
        /// weaponSwitchNumber is the scratch index the cycling loops move.
        /// </summary>
        public int bearskilled = 0, smartBombsUsed = 0, weaponSwitchNumber = 0, bombs = 0, shotsFired = 0, shotsHit = 0, newWeapon = 0, currentWeapon = 0;
        /// <summary>
        /// Smart bomb phase: 0 idle, 1 while both overlay sprites advance, 2 while only the first
        /// advances, until draw sets it back to 0.
        /// </summary>
        private int smartBombRun;
        public float time, accuracy = 0;
        public bool isReloading, weaponSwitch, paused, bazookaShot;
        public double newWeaponCount = 0, shootTimer = 0, reloadStart;
        /// <summary>
        /// keyLast and keyCurrent detect fresh Q and E presses, and oldState does the same for
        /// Space, so a held key acts once.
        /// </summary>
        private KeyboardState keyLast, keyCurrent, oldState;
        private MouseState oldMouseState, currentMouseState;
        /// <summary>
        /// Four slots filled in initalize: 0 pistol, 1 machine gun, 2 shotgun, 3 bazooka; the
        /// switching code wraps across this length.
        /// </summary>
        public Weapons[] weaponList = new Weapons[4];
        /// <summary>
        /// Wall-clock time of the last shot attempt, reload start or smart bomb, which the
        /// fire-rate check measures from.
        /// </summary>
        public DateTime lastTime = DateTime.Now;
        private SoundManager soundManager;
        public Rectangle rec;
        /// <summary>
        /// Grows by 0.1 on each draw call while a smart bomb runs, and phase 2 ends only once it
        /// exceeds 5.
        /// </summary>
        private float delay;
        private AnimatedSprite animatedSmartBombFirst, animatedSmartBombSecond;
        private Game thisGame;

        /// <summary>
        /// Resets the stats and places the player at the centre of the skyscraper rectangle using
        /// integer division: X=100 and Width=400 give X=300.
        /// </summary>
        public void initalize(Rectangle skyscraper, Game game, SoundManager soundManager)
        {
            this.soundManager = soundManager;
            position = new Vector2(skyscraper.X + skyscraper.Width / 2, skyscraper.Y + skyscraper.Height / 2);
            thisGame = game;
            speed = 3f;
            bombs = 3;
            bearskilled = 0;
            smartBombsUsed = 0;
            shotsFired = 0;
            shotsHit = 0;
            accuracy = 0;
            isAlive = true;
            bazookaShot = false;
            shootTimer = 0;

            newWeapon = 0;
            newWeaponCount = 0;

            LoadTextures();

            currentTexture = spacemanIdle;

            Weapons pistol = new Weapons();
            // The last argument is the type string that Update compares to pick the fire method
            // and sound, so it must match those literals exactly.
            pistol.Initialize(10, 10, -3, 800f, 800f, 600, gunBullet, gunIkon, "Pistol");
            weaponList[0] = pistol;

            Weapons machineGun = new Weapons();
            machineGun.Initialize(0, 30, 0, 200f, 700f, 600, machinegunBullet, machinegunIkon, "Machinegun");
            weaponList[1] = machineGun;

            Weapons shotgun = new Weapons();
            shotgun.Initialize(0, 12, 0, 800f, 800f, 600, shutgunBullet, shutgunIkon, "Shotgun");
            weaponList[2] = shotgun;

            Weapons bazooka = new Weapons();
            bazooka.Initialize(0, 5, 0, 800f, 900f, 500, bazookaBullet, bazookaIkon, "Bazooka");
            weaponList[3] = bazooka;

            currentWeapon = 0;
            weaponSwitch = false;
            weaponSwitchNumber = 0;
            keyCurrent = Keyboard.GetState();
            paused = false;

            // Origin is the idle texture's centre, and rec shrinks the sprite by 10 pixels on each
            // side: a 64x64 texture at (300, 200) gives origin (32, 32) and rec at (278, 178),
            // sized 44x44.
            origin = new Vector2(currentTexture.Width / 2, currentTexture.Height / 2);
            rec = new Rectangle((int)position.X - (int)origin.X + 10, (int)position.Y - (int)origin.Y + 10, currentTexture.Width - 20, currentTexture.Height - 20);

            animatedTextures = new List<AnimatedSprite>();
            AnimatedSprite idle = new AnimatedSprite(origin, 1f, 1);
            idle.Load(spacemanIdle, 1, 3, false);

            AnimatedSprite walk = new AnimatedSprite(origin, 1f, 1);
            walk.Load(spacemanWalk, 3, 1, true);

            AnimatedSprite attack = new AnimatedSprite(origin, 1f, 1);
            attack.Load(spacemanAttack, 3, 1, true);

            AnimatedSprite death = new AnimatedSprite(origin, 1f, 1);
            death.Load(spacemanDeath, 5, 1, false);

            animatedTextures.Add(idle);
            animatedTextures.Add(walk);
            animatedTextures.Add(attack);
            animatedTextures.Add(death);

            currentAnimatedTexture = idle;
            rec = new Rectangle((int)position.X - (int)origin.X + 10, (int)position.Y - (int)origin.Y + 10, currentTexture.Width - 20, currentTexture.Height - 20);
            time = 0f;

            animatedSmartBombFirst = new AnimatedSprite(origin, 1.1f, 1);
            animatedSmartBombFirst.Load(thisGame.Content.Load<Texture2D>("Weapons\\Bomb\\Smartbomb2"), 3, 1, false);
            animatedSmartBombSecond = new AnimatedSprite(origin, 1.1f, 1);
            animatedSmartBombSecond.Load(thisGame.Content, "Weapons\\Bomb\\Smartbomb1", 3, 1, false);
        }

        /// <summary>
        /// Order matters: the rollback must follow movement, and the deadly-tile check must follow
        /// the rollback, because both read the hitbox built from the current position.
        /// </summary>
        public void Update(Wave currentWave, TileManager Skyscraper, Game game)
        {
            Vector2 temp = position;
            KeyboardState state = Keyboard.GetState();
            if (isAlive)
            {
                // Each key moves speed pixels on one axis, so two keys give a diagonal step. The
                // up test compares the sprite's bottom edge with the rectangle's top: with top 100
                // and origin.Y 32, the player may move up while position.Y exceeds 68.
                if (state.IsKeyDown(Keys.W) && position.Y + origin.Y > Skyscraper.SkyscraperRectangle.Y)
                {
                    position.Y -= speed;
                    currentAnimatedTexture = animatedTextures[1];
                }
                if (state.IsKeyDown(Keys.S) && position.Y + -origin.Y + currentTexture.Height < Skyscraper.SkyscraperRectangle.Y + Skyscraper.SkyscraperRectangle.Height)
                {
                    position.Y += speed;
                    currentAnimatedTexture = animatedTextures[1];
                }
                if (state.IsKeyDown(Keys.A) && position.X + origin.X - speed > Skyscraper.SkyscraperRectangle.X)
                {
                    position.X -= speed;
                    currentAnimatedTexture = animatedTextures[1];
                }
                if (state.IsKeyDown(Keys.D) && position.X - origin.X + speed + currentTexture.Width < Skyscraper.SkyscraperRectangle.X + Skyscraper.SkyscraperRectangle.Width)
                {
                    position.X += speed;
                    currentAnimatedTexture = animatedTextures[1];
                }
            }

            // Only tiles with a texture count here. An overlap with a tile whose exist is false
            // undoes the move on both axes, and later tiles are then tested at the restored
            // position.
            foreach (Tile value in Skyscraper.TileArray)
            {
                if (value.texture != null)
                {
                    rec = new Rectangle((int)position.X - (int)origin.X + 10, (int)position.Y - (int)origin.Y + 10, currentTexture.Width - 20, currentTexture.Height - 20);
                    if (value.tileRec.Intersects(rec) && value.exist == false)
                    {
                        position = temp;
                    }
                }
            }

            //shooting
            Weapons testWeapon = weaponList[currentWeapon];
            MouseState mouseState = Mouse.GetState();
            mouseposition = new Vector2(mouseState.X, mouseState.Y);
            // The vector from the mouse to the player, scaled to length 1, is what every fire
            // method receives.
            directionToMouse = position - mouseposition;
            directionToMouse.Normalize();

            if (mouseState.LeftButton == ButtonState.Pressed && isAlive)
            {
                // The elapsed real time must exceed firerate in milliseconds: with a firerate of
                // 200, clicks within 200 ms of lastTime do nothing.
                TimeSpan skootTimer = DateTime.Now - lastTime;
                if (skootTimer.TotalMilliseconds > testWeapon.firerate && !isReloading)
                {
                    // A click with an empty magazine starts a reload if clips or an extra clip
                    // remain, and plays sound 3, 4, 5 or 6 by weapon type.
                    if (testWeapon.ammo == 0 && isReloading == false)
                    {
                        if (testWeapon.clips != 0 || testWeapon.extraclip > 0)
                        {
                            isReloading = true;
                            reloadStart = 0;
                            currentAnimatedTexture = animatedTextures[0];
                            lastTime = DateTime.Now;
                            if (testWeapon.weapontype == "Pistol")
                            {
                                soundManager.playSoundEffect(3);
                            }
                            else if (testWeapon.weapontype == "Machinegun")
                            {
                                soundManager.playSoundEffect(4);
                            }
                            else if (testWeapon.weapontype == "Shotgun")
                            {
                                soundManager.playSoundEffect(5);
                            }
                            else if (testWeapon.weapontype == "Bazooka")
                            {
                                soundManager.playSoundEffect(6);
                            }
                        }
                    }

                    //shooting
                    if (testWeapon.ammo != 0)
                    {
                        // The type string picks the fire method; a shotgun trigger counts as three
                        // shots fired and the others as one, which is what Accuracy divides by.
                        if (testWeapon.weapontype == "Pistol")
                        {
                            testWeapon.Fire(position, directionToMouse, game, soundManager, this);
                            shotsFired++;
                        }
                        if (testWeapon.weapontype == "Machinegun")
                        {
                            testWeapon.MachineGunFire(position, directionToMouse, mouseposition, game, soundManager, this);
                            shotsFired++;
                        }
                        if (testWeapon.weapontype == "Shotgun")
                        {
                            testWeapon.ShotgunFire(position, directionToMouse, mouseposition, game, soundManager, this);
                            shotsFired += 3;
                        }
                        if (testWeapon.weapontype == "Bazooka")
                        {
                            testWeapon.BazookaFire(position, directionToMouse, game, soundManager, this);
                            shotsFired++;
                            bazookaShot = true;
                            shootTimer = 0;
                        }
                    }
                    // The attack animation and lastTime are set even when nothing was fired, so an
                    // empty click also waits out the fire rate.
                    currentAnimatedTexture = animatedTextures[2];
                    lastTime = DateTime.Now;
                }
            }

            // Right click reloads early when the magazine is below maxammo and clips remain; it is
            // not gated by the fire rate or by isAlive.
            if (mouseState.RightButton == ButtonState.Pressed)
            {
                if (testWeapon.ammo < testWeapon.maxammo && !isReloading)
                {
                    if (testWeapon.clips != 0 || testWeapon.extraclip > 0)
                    {
                        isReloading = true;
                        reloadStart = 0;
                        currentAnimatedTexture = animatedTextures[0];
                        lastTime = DateTime.Now;
                        if (testWeapon.weapontype == "Pistol")
                        {
                            soundManager.playSoundEffect(3);
                        }
                        if (testWeapon.weapontype == "Machinegun")
                        {
                            soundManager.playSoundEffect(4);
                        }
                        if (testWeapon.weapontype == "Shotgun")
                        {
                            soundManager.playSoundEffect(5);
                        }
                        if (testWeapon.weapontype == "Bazooka")
                        {
                            soundManager.playSoundEffect(6);
                        }
                    }
                }
            }

            weaponList[currentWeapon] = testWeapon;
            weaponSwitchNumber = currentWeapon;
            keyLast = keyCurrent;
            keyCurrent = Keyboard.GetState();
            currentMouseState = Mouse.GetState();

            // Because && binds tighter than ||, this reads as (alive and the mouse changed) or
            // (the keyboard changed), so keyboard changes are examined even when the player is
            // dead.
            if (isAlive && currentMouseState != oldMouseState || keyCurrent != keyLast)
            {
                // Wheel down or a fresh Q press steps backward, wrapping from 0 to 3 and skipping
                // weapons with no ammo, clips or extra clip; from the pistol, the first candidate
                // is the bazooka.
                if (currentMouseState.ScrollWheelValue < oldMouseState.ScrollWheelValue || (keyCurrent.IsKeyDown(Keys.Q) && keyLast.IsKeyUp(Keys.Q)))
                {
                    while (!weaponSwitch)
                    {
                        weaponSwitchNumber--;
                        if (weaponSwitchNumber == -1)
                        {
                            weaponSwitchNumber = weaponList.Length - 1;
                        }
                        testWeapon = weaponList[weaponSwitchNumber];
                        if (testWeapon.ammo > 0 || testWeapon.clips != 0 || testWeapon.extraclip > 0)
                        {
                            weaponSwitch = true;
                        }
                    }
                }
                // Wheel up or E steps forward, wrapping from 3 to 0; if the backward branch
                // already picked a weapon, weaponSwitch is true and this loop is skipped.
                if (currentMouseState.ScrollWheelValue > oldMouseState.ScrollWheelValue || (keyCurrent.IsKeyDown(Keys.E) && keyLast.IsKeyUp(Keys.E)))
                {
                    while (!weaponSwitch)
                    {
                        weaponSwitchNumber++;
                        if (weaponSwitchNumber == weaponList.Length)
                        {
                            weaponSwitchNumber = 0;
                        }
                        testWeapon = weaponList[weaponSwitchNumber];
                        if (testWeapon.ammo > 0 || testWeapon.clips != 0 || testWeapon.extraclip > 0)
                        {
                            weaponSwitch = true;
                        }
                    }
                }
            }

            oldMouseState = currentMouseState;

            testWeapon = weaponList[currentWeapon];

            // A held weapon with no ammo, clips or extra clip is replaced by a lower index,
            // stopping at 0 instead of wrapping: an empty shotgun (2) with a usable machine gun
            // (1) switches to slot 1.
            while (testWeapon.ammo == 0 && testWeapon.clips == 0 && testWeapon.extraclip == 0)
            {
                weaponSwitchNumber--;
                if (weaponSwitchNumber == -1)
                {
                    weaponSwitchNumber = 0;
                }
                testWeapon = weaponList[weaponSwitchNumber];
                weaponSwitch = true;
            }

            //take the weapon that was switched to
            if (weaponSwitch == true)
            {
                currentWeapon = weaponSwitchNumber;
                weaponSwitch = false;
            }

            // Space uses one bomb per press: it marks every enemy in the wave dead and resets
            // lastTime. The overlay starts only from phase 0, so a press during a running overlay
            // does not restart it.
            if (state.IsKeyDown(Keys.Space) && bombs > 0 && oldState.IsKeyUp(Keys.Space))
            {
                soundManager.playSoundEffect(2);
                if(smartBombRun == 0)
                    smartBombRun++;
                if (currentWave.enemies.Count != 0)
                {
                    for (int i = currentWave.enemies.Count; i != 0; i--)
                    {
                        currentWave.enemies[i - 1].isAlive = false;
                    }
                }
                smartBombsUsed++;
                bombs--;
                lastTime = DateTime.Now;
            }

            if (smartBombRun != 0)
                animatedSmartBombFirst.UpdateFrame(0.2f);
            if (smartBombRun == 1)
                animatedSmartBombSecond.UpdateFrame(0.2f);

            rec = new Rectangle((int)position.X - (int)origin.X + 10, (int)position.Y - (int)origin.Y + 10, currentTexture.Width - 20, currentTexture.Height - 20);

            // Unlike the rollback loop, this also tests tiles without a texture and calls check
            // before reading exist; overlapping any tile whose exist is false kills the player.
            foreach (Tile tile in Skyscraper.TileArray)
            {
                if (tile.tileRec.Intersects(rec))
                {
                    tile.check();
                    if (!tile.exist)
                    {
                        isAlive = false;
                    }
                }
            }

            // Runs on every Update while isAlive is false, playing sound 1 and keeping the death
            // animation.
            if (isAlive == false)
            {
                soundManager.playSoundEffect(1);
                currentAnimatedTexture = animatedTextures[3];
            }

            time = 0.11f;
            // When a living player's animation reaches its last frame, it is rewound and idle
            // takes over, so walk and attack play once per trigger.
            if (currentAnimatedTexture.Frame == currentAnimatedTexture.framecount - 1 && isAlive)
            {
                currentAnimatedTexture.Frame = 0;
                currentAnimatedTexture = animatedTextures[0];
            }
            currentAnimatedTexture.UpdateFrame(0.05f);
            oldState = state;
        }

        /// <summary>
        /// The overlay is drawn only from the first sprite, at the screen origin. In phase 1, the
        /// second sprite reaching frame 2 rewinds the first and starts phase 2. In phase 2, the
        /// first reaching frame 2 with delay above 5 ends the run and resets the counters.
        /// </summary>
        public void draw(SpriteBatch batch, float rotation)
        {
            currentAnimatedTexture.DrawFrame(batch, position, rotation);

            if (smartBombRun != 0)
            {
                animatedSmartBombFirst.DrawFrame(batch, Vector2.Zero, 0);

                if (animatedSmartBombSecond.Frame == 2 && smartBombRun == 1)
                {
                    animatedSmartBombFirst.Frame = 0;
                    smartBombRun++;
                }
                if (animatedSmartBombFirst.Frame == 2 && smartBombRun == 2)
                {
                    if(delay > 5)
                    {
                        animatedSmartBombSecond.Frame = 0;
                        smartBombRun = 0;
                        delay = 0;
                    }
                }
                delay += 0.1f;
            }
        }

        /// <summary>
        /// Stores the hit ratio in accuracy and returns it as a percentage: 15 hits from 60 shots
        /// gives 0.25, returned as 25. With no shots fired, the float division gives NaN, or
        /// infinity if there are hits.
        /// </summary>
        public float Accuracy()
        {
            accuracy = (float)shotsHit / shotsFired;
            return accuracy*100;
        }

        /// <summary>
        /// Loads through thisGame, so initalize must assign it first, and the weapon textures must
        /// exist before the weapons are initialized with them.
        /// </summary>
        private void LoadTextures()
        {
            spacemanIdle = thisGame.Content.Load<Texture2D>("Entitys\\Player\\Spaceman-idle");
            spacemanWalk = thisGame.Content.Load<Texture2D>("Entitys\\Player\\Spaceman-walk-sprite-sheet");
            spacemanDeath = thisGame.Content.Load<Texture2D>("Entitys\\Player\\Spaceman-death-animation-sprite-sheet");
            spacemanAttack = thisGame.Content.Load<Texture2D>("Entitys\\Player\\Spaceman-attack-sprite-sheet");

            gunBullet = thisGame.Content.Load<Texture2D>("Weapons\\Bullets\\bullet");
            gunIkon = thisGame.Content.Load<Texture2D>("Weapons\\Pistol\\icon pistol");

            machinegunBullet = thisGame.Content.Load<Texture2D>("Weapons\\Bullets\\bullet-machine-gun");
            machinegunIkon = thisGame.Content.Load<Texture2D>("Weapons\\Assault\\icon machinegun");

            bazookaBullet = thisGame.Content.Load<Texture2D>("Weapons\\Bullets\\bullet-bazooka");
            bazookaIkon = thisGame.Content.Load<Texture2D>("Weapons\\Bazooka\\icon bazooka");

            shutgunBullet = thisGame.Content.Load<Texture2D>("Weapons\\Bullets\\bullet-shotgun");
            shutgunIkon = thisGame.Content.Load<Texture2D>("Weapons\\Shutgun\\icon shotgun");
        }
    }
}
