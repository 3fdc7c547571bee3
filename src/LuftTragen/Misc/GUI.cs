/*
 * Draws the HUD bar: the current weapon image, bomb and bear icons, a row of full and empty
 * bullets, the clip count and the wave number. initalize loads the textures, fonts and fixed
 * screen positions, and it must run before draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LuftTragen.Managers;
using LuftTragen.Entity;

namespace LuftTragen.Misc
{
    class GUI
    {
        private Texture2D ammoTexture, bearTexture,
            bombTexture, clipTexture,
            deadAmmoTexture;
        private SpriteFont font, clipFont;
        private Vector2 gunPos,
            ammoPos, boombPos,
            bearPos, clipPos,
            wavePos;
        public void initalize(Game game)
        {
            deadAmmoTexture = game.Content.Load<Texture2D>("Misc\\GUI\\iconsgreybullet");
            ammoTexture = game.Content.Load<Texture2D>("Misc\\GUI\\iconsGoldbullet");
            clipTexture = game.Content.Load<Texture2D>("Misc\\GUI\\icon clip");
            bombTexture = game.Content.Load<Texture2D>("Misc\\GUI\\iconsmartbomb");
            bearTexture = game.Content.Load<Texture2D>("Misc\\GUI\\iconBearskilled");

            // Each icon is drawn left of its counter, for example the bomb icon at x 117 and the
            // bear icon at x 1208.
            wavePos = new Vector2(10, 5);
            boombPos = new Vector2(150, 5);
            clipPos = new Vector2(220, 0);
            gunPos = new Vector2(250, 0);
            ammoPos = new Vector2(390, 0);
            bearPos = new Vector2(1250, 5);

            font = game.Content.Load<SpriteFont>("Fonts\\Regular");
            clipFont = game.Content.Load<SpriteFont>("Fonts\\Ammo");
            
        }
        public void draw(SpriteBatch batch,Player player,WaveManager wManager)
        {
            // The HUD shows the weapon chosen by the player's currentWeapon index.
            Weapons currentWeapon = player.weaponList[player.currentWeapon];

            batch.Draw(currentWeapon.weaponImage, gunPos, Color.White);
            batch.Draw(bombTexture, new Vector2(boombPos.X-33,5), Color.White);
            batch.Draw(bearTexture, new Vector2(bearPos.X-42,5), Color.White);

                //ammunation
               
                Vector2 back = ammoPos;

                // Each bullet position is advanced before drawing, so the row starts one texture
                // width right of ammoPos. Filled bullets are drawn for ammo and grey ones for the
                // rest up to maxammo; for example, ammo 3 of 8 gives 3 gold and 5 grey.
                int count = 0;

                //if the ammo is smaller ctr with the index draw the current ammo         
                for (int i = 0; i < currentWeapon.ammo; i++)
                {
                    ammoPos = new Vector2(ammoPos.X + ammoTexture.Width, ammoPos.Y);
                    batch.Draw(ammoTexture, ammoPos, Color.White);
                    count++;
                }
                //draws the rest
                for (int i = count; i != currentWeapon.maxammo; i++)
                {
                    ammoPos = new Vector2(ammoPos.X + ammoTexture.Width, ammoPos.Y);
                    batch.Draw(deadAmmoTexture, ammoPos, Color.White);
                }
                // ammoPos is a field that the loops move, so restoring it keeps the row from
                // drifting right on every frame.
                ammoPos = back;
            
             
                // Weapons other than "Pistol" show their clip count, while the pistol shows an
                // infinity sign in the ammo font.
                if (currentWeapon.weapontype != "Pistol")
                {
                    int clips = currentWeapon.clips;
                    batch.Draw(clipTexture, new Vector2(clipPos.X - 35, 5), Color.White);
                    batch.DrawString(font, clips + "", clipPos, Color.White);
                }
                else if (currentWeapon.weapontype == "Pistol")
                {
                    batch.Draw(clipTexture, new Vector2(clipPos.X - 35, 5), Color.White);
                    batch.DrawString(clipFont, "∞", clipPos, Color.White);
                }


            

            //draws bears killed
            batch.DrawString(font, player.bearskilled + "", bearPos, Color.White);
            // The bomb count and the bears-killed count are drawn as text at their fixed
            // positions.
            batch.DrawString(font, player.bombs + "", boombPos, Color.White);
            
            // The wave label reads the WaveManager's current wave.
            batch.DrawString(font,"Wave: "+wManager.currentWave, wavePos , Color.White);
        }

    }
}
