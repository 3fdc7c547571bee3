using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LuftTragen.Entity;
using LuftTragen.Managers;

namespace LuftTragen.Misc
{
    //a weapon of the player, it holds its ammo and the bullets it has fired
    class Weapons
    {
        /// <summary>
        /// ammo is the shots left in the loaded clip; a reload in GameState refills it to maxammo,
        /// spending a clip, or an extraclip when no clips are left.
        /// </summary>
        public int ammo, maxammo, clips, extraclip;
        public float firerate; //ms between shots
        public float reloadTime; //ms a reload takes
        public int bulletSpeed;
        public Texture2D bulletTexture, weaponImage;
        public string weapontype;
        /// <summary>
        /// Bullets are kept after they die; update, collision and drawing skip them by isAlive.
        /// </summary>
        public List<Bullet> magazine = new List<Bullet>(); //the bullets it has fired

        public void Initialize(int ammo, int maxammo, int clips, float firerate, float reloadTime, int bulletSpeed, Texture2D bulletTexture, Texture2D weaponImage, string weapontype)
        {
            this.ammo = ammo;
            this.maxammo = maxammo;
            this.clips = clips;
            this.firerate = firerate;
            this.reloadTime = reloadTime;
            this.bulletSpeed = bulletSpeed;
            this.bulletTexture = bulletTexture;
            this.weaponImage = weaponImage;
            this.weapontype = weapontype;
        }

        //directionToMouse points from the mouse to the player, so the bullet flies the other way
        private Bullet shoot(Vector2 position, Vector2 directionToMouse, Player player)
        {
            Bullet bullet = new Bullet();
            bullet.initialize(player.currentTexture, position, bulletTexture, -directionToMouse, bulletSpeed, player);
            magazine.Add(bullet);
            return bullet;
        }

        public void Fire(Vector2 position, Vector2 directionToMouse, Game game, SoundManager soundManager, Player player)
        {
            shoot(position, directionToMouse, player);
            ammo--;
            // Effect indexes follow the addSound order in GameState.Initialize: 0 gunshot, 7
            // machinegun, 8 bazooka, 9 shutgun.
            soundManager.playSoundEffect(0);
        }

        public void MachineGunFire(Vector2 position, Vector2 directionToMouse, Vector2 mousePosition, Game game, SoundManager soundManager, Player player)
        {
            shoot(position, directionToMouse, player);
            ammo--;
            soundManager.playSoundEffect(7);
        }

        //three pellets, one straight and two spread to the sides
        public void ShotgunFire(Vector2 position, Vector2 directionToMouse, Vector2 mousePosition, Game game, SoundManager soundManager, Player player)
        {
            shoot(position, directionToMouse, player);
            // 0.15 radians, about 8.6 degrees to either side.
            shoot(position, Vector2.Transform(directionToMouse, Matrix.CreateRotationZ(0.15f)), player);
            shoot(position, Vector2.Transform(directionToMouse, Matrix.CreateRotationZ(-0.15f)), player);
            // Three pellets cost one ammo.
            ammo--;
            soundManager.playSoundEffect(9);
        }

        //the rocket follows a bear, see Bullet.update
        public void BazookaFire(Vector2 position, Vector2 directionToMouse, Game game, SoundManager soundManager, Player player)
        {
            // isBazooka is set before the rocket's first update, so homing starts from its first
            // frame.
            shoot(position, directionToMouse, player).isBazooka = true;
            ammo--;
            soundManager.playSoundEffect(8);
        }
    }
}
