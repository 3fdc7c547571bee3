using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen.Managers.Misc
{
    /// <summary>
    /// One roof tile. exist turns false once check sees hitpoints at or below zero.
    /// </summary>
    class Tile
    {
        public bool exist; //is the tile still standing
        public int hitpoints; //how many hits the tile takes before it breaks
        public Rectangle tileBoundaries; //width and height of the tile
        public Vector2 position;
        public Vector2 origin;
        public Color color;
        /// <summary>
        /// which piece of the roof the tile is, laid out as
        /// 7 8 9 / 4 5 6 / 1 2 3
        /// </summary>
        public int angle;
        public Texture2D texture;
        public Rectangle tileRec; //where the tile is on the screen

        /// <summary>
        /// breaks the tile when its hitpoints are gone
        /// </summary>
        public void check()
        {
            if (hitpoints <= 0)
            {
                exist = false;
            }
        }

        /// <summary>
        /// draws the tile, whole or broken
        /// </summary>
        public void draw(GameTime gameTime, Game game, SpriteBatch spriteBatch)
        {
            if (exist == true)
            {
                // The asset is picked by angle, e.g. angle 5 loads Tile5. ContentManager caches
                // repeated loads of the same name.
                texture = game.Content.Load<Texture2D>("Misc\\States\\Game\\Tiles\\Tile" + angle);
            }
            else
            {
                texture = game.Content.Load<Texture2D>("Misc\\States\\Game\\Tiles\\TileBroken");
            }
            // tileRec is set only here, so it is empty until the tile is first drawn, yet
            // collision code reads it.
            tileRec = new Rectangle((int)(position.X - origin.X), (int)(position.Y - origin.Y), texture.Width, texture.Height);

            spriteBatch.Draw(texture, position, null, color, 0f, origin, 1f, SpriteEffects.None, 0f);
        }
    }
}
