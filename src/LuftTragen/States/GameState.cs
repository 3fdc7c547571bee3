/*
 * Runs one round of play. Initialize builds the sounds, building tiles, player, GUI and wave
 * manager, and LoadContent loads the backgrounds, pause buttons and power-up sprites. Each Update
 * steps the player, handles pausing, finishes reloads, moves bullets and runs the wave; pausing
 * stops reloads, bullets and the wave, but not the player update or the music check. The round
 * ends when waveManager.update returns true or when the dead player's animation reaches its last
 * frame, and in both cases save writes the figures to Bin\temp.ini before nextState is set. Draw
 * also advances the aim rotation, the bazooka aim timer and the power-up display.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using LuftTragen.Managers;
using LuftTragen.Managers.Misc;
using LuftTragen.Entity;
using System.IO;
using LuftTragen.Misc;



namespace LuftTragen.States
{
    class GameState : State
    {
        ButtonManager exitButton, resumeButton, optionsButton;
        SoundManager soundManager;
        TileManager skyscraper;

        WaveManager waveManager;

        Player player;

        Fader powerUpFader;

        GUI gui;



        Vector2 pauseBackgroundPos, pauseTextPos, resumeButtonPos, optionsButtonPos, exitButtonPos;

        KeyboardState kState, oldKState;
        MouseState mState, oldMState;


        Texture2D background, pauseBackground, pauseText, sightCursur;


        Texture2D riflePowerUp;
        Texture2D bazookaPowerUp;
        Texture2D shutgunPowerUp;

        bool pause;
        bool powerUpFirstTime;

        public GameState(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            // Pause menu items sit at fixed fractions of the viewport; for a 1280 by 720 viewport
            // the pause background lands at (448, 201.6) and the three buttons at X 512 with Y
            // 295.2, 381.6 and 468.
            pauseBackgroundPos = new Vector2(game.GraphicsDevice.Viewport.Width * 0.35f, game.GraphicsDevice.Viewport.Height * 0.28f);
            pauseTextPos = new Vector2(game.GraphicsDevice.Viewport.Width * 0.33f, game.GraphicsDevice.Viewport.Height * 0.24f);
            resumeButtonPos = new Vector2(game.GraphicsDevice.Viewport.Width * 0.4f, game.GraphicsDevice.Viewport.Height * 0.41f);
            optionsButtonPos = new Vector2(game.GraphicsDevice.Viewport.Width * 0.4f, game.GraphicsDevice.Viewport.Height * 0.53f);
            exitButtonPos = new Vector2(game.GraphicsDevice.Viewport.Width * 0.4f, game.GraphicsDevice.Viewport.Height * 0.65f);



            // Makes sure an empty Bin\temp.ini exists, creating the Bin folder first if needed, so
            // save has a folder to write into.
            if (!File.Exists(@"Bin\temp.ini"))
            {
                if (!Directory.Exists("Bin"))
                {
                    Directory.CreateDirectory("Bin");
                }

                using (FileStream fs = File.Create(@"Bin\temp.ini"))
                {
                    fs.Close();
                }
            }



            pause = false;
            powerUpFirstTime = false;

            // Step of 0.1 per Uppdate call, so the power-up sprite reaches full alpha after 10
            // draws.
            powerUpFader = new Fader(1 / 10f, 0.35f);

            soundManager = new SoundManager();
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\gunshot"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\player death"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\smartbomb_explosion"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\reload_gun"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\reload_rifle"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\reload_shotgun"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\reload_rocketlauncher"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\machinegun"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\bazooka"), false);
            soundManager.addSound(game.Content.Load<SoundEffect>("Sounds\\Weapons\\shutgun"), false);
            soundManager.addMusic(game.Content.Load<SoundEffect>("Music\\Game\\Urban War"), true);
           
            soundManager.Initalize();

           

            skyscraper = new TileManager();

            skyscraper.initialize();


            player = new Player();

            // The player needs the building's rectangle and the shared sound manager, so it must
            // be created after both.
            player.initalize(skyscraper.SkyscraperRectangle, game,soundManager);

            gui = new GUI();
            gui.initalize(game);

            waveManager = new WaveManager();

            // Placed from the viewport centre and sized from the building; for a 1280 by 720
            // viewport it starts at (566, 296) and is 96 wider and 32 taller than
            // SkyscraperRectangle.
            waveManager.initalize(new Rectangle(game.GraphicsDevice.Viewport.Width / 2 - 74, (game.GraphicsDevice.Viewport.Height /2) - 64, skyscraper.SkyscraperRectangle.Width + 96, skyscraper.SkyscraperRectangle.Height + 32));

            base.Initialize();

            

        }

        public override void LoadContent()
        {
            background = game.Content.Load<Texture2D>("Misc\\States\\Game\\DirtLayer");

            sightCursur = game.Content.Load<Texture2D>("Misc\\States\\Game\\Sights-marker");

            pauseBackground = game.Content.Load<Texture2D>("Misc\\States\\Game\\Pause\\PauseBackground");
            pauseText = game.Content.Load<Texture2D>("Misc\\States\\Game\\Pause\\PauseB01");

            resumeButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBStart2"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBStart2"), resumeButtonPos);
            optionsButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBOpt"), game.Content.Load<Texture2D>("Misc\\Buttons\\MenuBOpt"), optionsButtonPos);
            exitButton = new StatButton(game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), game.Content.Load<Texture2D>("Misc\\Buttons\\back button"), exitButtonPos);
            riflePowerUp = game.Content.Load<Texture2D>("Weapons\\Assault\\PowerupRifle");
            shutgunPowerUp = game.Content.Load<Texture2D>("Weapons\\Shutgun\\PowerupShotgun");
            bazookaPowerUp = game.Content.Load<Texture2D>("Weapons\\Bazooka\\PowerupBazooka");




            base.LoadContent();
        }

        public override bool Update(GameTime gameTime)
        {
            // Runs every frame, even while paused, against the current wave.
            player.Update(waveManager.waves[waveManager.currentWave], skyscraper, game);

            // While SoundManager reports no music playing, playSound(0) is requested on every
            // Update.
            if (!soundManager.isMusicPlaying() )
            {
                soundManager.playSound(0);
            }

            mState = Mouse.GetState();

            kState = Keyboard.GetState();

            if (pause == false)
            {
                // Pausing needs a fresh press of Escape or P. The else branch keeps that same
                // press from unpausing in this frame, and by the next frame oldKState shows the
                // key as down.
                if ((kState.IsKeyDown(Keys.Escape) && oldKState.IsKeyUp(Keys.Escape)) || (kState.IsKeyDown(Keys.P) && oldKState.IsKeyUp(Keys.P)))
                {

                    pause = true;
                }
            }
            else if (pause == true)
            {
                // Escape, P or the resume button unpause; the options and exit buttons set
                // nextState in the same pass.
                if ((kState.IsKeyDown(Keys.Escape) && oldKState.IsKeyUp(Keys.Escape)) || (kState.IsKeyDown(Keys.P) && oldKState.IsKeyUp(Keys.P)) || resumeButton.isButtonPressed(mState, oldMState) == true)
                {
                    pause = false;
                }
                if(optionsButton.isButtonPressed(mState,oldMState) == true)
                    {
                        nextState = "optionState";
                        changeState = true;
                    }
                    
                if (exitButton.isButtonPressed(mState, oldMState) == true)
                    {
                        nextState = "menuState";
                        changeState = true;

                    }
            }

            if (pause == false)
            {
                //finish a reload after the weapon's reload time
                if (player.isReloading == true)
                {
                    // reloadStart gathers elapsed milliseconds; with a reloadTime of 1500 and 16.7
                    // ms frames, the reload finishes after about 90 frames.
                    Weapons weapon = player.weaponList[player.currentWeapon];
                    player.reloadStart += gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (player.reloadStart >= weapon.reloadTime)
                    {
                        // Refills the magazine to maxammo, then takes one from clips first and
                        // from extraclip only when clips is zero.
                        weapon.ammo = weapon.maxammo;
                        if (weapon.clips > 0)
                        {
                            weapon.clips--;
                        }
                        else if (weapon.extraclip > 0)
                        {
                            weapon.extraclip--;
                        }
                        player.isReloading = false;
                    }
                }

                //move the bullets, a bullet that leaves the screen ends
                foreach (Weapons weapon in player.weaponList)
                {
                    // Each bullet moves first; one whose box no longer meets the viewport is
                    // marked dead.
                    foreach (Bullet bullet in weapon.magazine)
                    {
                        bullet.update(gameTime, waveManager);
                        if (!game.GraphicsDevice.Viewport.Bounds.Intersects(bullet.CollisionBox))
                        {
                            bullet.isAlive = false;
                        }
                    }
                }

                //the bears, the game ends when the last wave is cleared or the player has died
                if (waveManager.update(gameTime, game, skyscraper, player) == true)
                {
                    save();
                    nextState = "victoryState";
                    changeState = true;
                }
                else if (player.isAlive == false && player.currentAnimatedTexture.Frame == player.currentAnimatedTexture.framecount - 1)
                {
                    // Reached only once the death animation shows its last frame, index framecount
                    // - 1, so the animation plays out before the game over switch.
                    save();
                    nextState = "gameOverState";
                    changeState = true;
                }
            }

            // Stored last, so the next frame's edge checks for Escape, P and the buttons compare
            // with this frame.
            oldKState = kState;
            oldMState = mState;


            return changeState;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Drawn in sequence: ground, tiles, live bears, live bullets, player, power-up, pause
            // menu, cursor and GUI.
            spriteBatch.Draw(background, new Vector2(0, 0), Color.White);

            
              foreach (Tile tile in skyscraper.TileArray)
               {

                 
                         tile.draw(gameTime, game, spriteBatch);
                     
                 
               }

              // Only the current wave's living bears are drawn.
              foreach (Entity.Entity bear in waveManager.waves[waveManager.currentWave].enemies)
              {
                  if (bear.isAlive == true)
                  {
                      bear.draw(spriteBatch);
                  }
              }

            
              foreach (Weapons tempGunz in player.weaponList)
              {
                     foreach (Bullet tempBullet in tempGunz.magazine)
                     {
                         if (tempBullet != null && tempBullet.isAlive == true)
                         {
                             // A centre origin makes the bullet rotate about its middle and be
                             // drawn centred on pos.
                             tempBullet.animatedTexture.Origin = new Vector2(tempBullet.texture.Width / 2, tempBullet.texture.Height / 2);
                             tempBullet.animatedTexture.DrawFrame(spriteBatch, tempBullet.pos, tempBullet.rotation);
                         }
                    }
              }  

             {
                 Vector2 mouse;
                 Vector2 magnitude;
                 // Starts at 0 and is only updated when not paused, so while paused the player is
                 // drawn and stored with rotation 0.
                 float rotation = 0f;



                 if (player.bazookaShot == true)
                 {
                     // Weapon slot 3; just after a bazooka shot, the player faces the newest
                     // bullet in its magazine instead of the mouse.
                     Weapons refrens = player.weaponList[3];
                     magnitude = player.position - refrens.magazine[refrens.magazine.Count - 1].pos;
                    

                     if (pause == false)
                     {
                         rotation = (float)Math.Atan2(magnitude.Y, magnitude.X);
                     }
                  

                     // shootTimer grows by elapsed milliseconds on each draw; past 100 ms the
                     // player goes back to following the mouse.
                     player.shootTimer += gameTime.ElapsedGameTime.TotalMilliseconds;

                     if (player.shootTimer > 100)
                     {
                         player.bazookaShot = false;
                     }

                 }
                 else
                 {

                     mouse = new Vector2(mState.X, mState.Y);
                     // Player minus mouse gives, through Atan2, the angle of the vector from the
                     // mouse to the player; a mouse straight to the right of the player gives pi.
                     magnitude = player.position - mouse;

                     if (pause == false)
                     {
                         rotation = (float)Math.Atan2(magnitude.Y, magnitude.X);
                     }
                 }



                 // Stored on the player, whose rotation each new bullet copies in initialize.
                 player.rotation = rotation;

                 player.draw(spriteBatch, rotation);

                 //draw the powerup sprites for the powerup visual
                 if (player.newWeapon > 0)
                 {
                     // The power-up sound plays once per showing; the flag is cleared when the
                     // display ends.
                     if (powerUpFirstTime == false)
                     {
                         soundManager.playInstanceEffect("Music\\powerup", game);
                         powerUpFirstTime = true;

                     }
                     // newWeaponCount collects draw-time milliseconds; the sprite shows while the
                     // count is under 1000, and then newWeapon goes back to 0.
                     player.newWeaponCount += gameTime.ElapsedGameTime.TotalMilliseconds;

                     if (player.newWeaponCount < 1000)
                     {
                         // 50 units above the player's position.
                         Vector2 holder = player.position;
                         holder.Y = holder.Y - 50;

                         // Alpha rises by 0.1 on each draw while the sprite shows.
                         powerUpFader.Uppdate();

                         // 1 selects the rifle, 2 the shotgun and 3 the bazooka sprite; other
                         // values draw nothing.
                         if(player.newWeapon == 1)
                         {
                             spriteBatch.Draw(riflePowerUp, holder, (Color.White * powerUpFader.AlphaValue));
                         }
                         if (player.newWeapon == 2)
                         {
                             spriteBatch.Draw(shutgunPowerUp, holder, (Color.White * powerUpFader.AlphaValue));
                         }
                         if (player.newWeapon == 3)
                         {
                             spriteBatch.Draw(bazookaPowerUp, holder, (Color.White * powerUpFader.AlphaValue));
                         }
                         
                         

                     }
                     else
                     {
                         player.newWeapon = 0;
                         powerUpFirstTime = false;
                     }
                 }
                    
         
                 //show ui for pause menu
                 if (pause == true)
                 {
                     // Pause overlay, drawn after the play field and before the cursor.
                     spriteBatch.Draw(pauseBackground, pauseBackgroundPos, Color.White);
                     spriteBatch.Draw(pauseText, pauseTextPos, Color.White);

                     resumeButton.Draw(spriteBatch);
                     optionsButton.Draw(spriteBatch);
                     exitButton.Draw(spriteBatch);
                 }

                 //Cursors
            spriteBatch.Draw(sightCursur, new Vector2(mState.X, mState.Y), Color.White);

            //Health/ wave/ weapon /guns left
            gui.draw(spriteBatch, player, waveManager);

           
             }                                  


        }

        public override void UnloadContent()
        {
            // Only the sound manager is unloaded here.
            soundManager.Unload();
            base.UnloadContent();
        }

        //writes the game's figures for the highscores
        public void save()
       {
            //no shots, no accuracy
            int accuracy = 0;
            // Accuracy is asked for only when at least one shot was fired, and it is cast to int,
            // which drops any fraction, so 87.6 becomes 87.
            if (player.shotsFired > 0)
            {
                accuracy = (int)player.Accuracy();
            }

            // A StreamWriter on a path overwrites the file, so each save replaces the last one;
            // the output is a [game] section such as bearskilled=12, accuracy=87,
            // smartbombsleft=2.
            TextWriter tw = new StreamWriter(@"Bin\temp.ini");
            tw.WriteLine("[game]");
            tw.WriteLine("bearskilled=" + player.bearskilled);
            tw.WriteLine("accuracy=" + accuracy);
            tw.WriteLine("smartbombsleft=" + player.bombs);
            tw.Close();
        }

    }
}
