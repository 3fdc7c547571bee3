using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using LuftTragen.Managers;
using LuftTragen.Managers.Misc;
using LuftTragen.Misc;

namespace LuftTragen.Entity
{
    /// <summary>
    /// Base for every bear. It seeks the nearest standing tile, walks to it, then damages it on a
    /// cooldown.
    /// </summary>
    class Entity : DrawableGameComponent
    {
        public Vector2 position;
        public Vector2 origin; //I think its for the width and hight of the entity
        public Vector2 scale = new Vector2(1f, 1f); // the scale form orginal size

        public Vector2 targetPos = Vector2.Zero; 
        public List<Tile> attackList = new List<Tile>(); //takes the tiles that are beeing attacked
        public float speed; //the bears speed, defind by the type of around the tile it sit
        public float standardspeed;
        public float attackColldown = 550f; // cooldown between attacks
        public DateTime lastTime = DateTime.Now; //i think its for the last time hes been atack cooldown

        public int hitpoints;

        public bool marked; //marked bears are subect for bullets to change location to follow
        
        public int lastEnemyIndex;
        

        public Tile lastTileTarget;

        public bool isAlive = true; //is it still in play
        public bool target;//is it the main target or not
        public bool hit;//its when hes hit by a bullet, it will the animation iteration, so it KNOW its being shot, then reset it

        public Rectangle screenBoudaries;

        public Color color = Color.White;

        public Texture2D texture;//needed to be instianted 

        public bool delete;
        public float timer;

        public List<AnimatedSprite> animatedTextures = new List<AnimatedSprite>();//list of the animations, running, atks, idel, hit
        public AnimatedSprite currentAnimatedTexture; // the current animation shown at the time

        public int damage = 1;//how much damage a bear does

        public bool movable = true; // can the bear move or not : if he hes found a target to atk and is within range then he stops moving and start atks
        
        public Vector2 offset; // defition on how much to push the rec collsion box, so its still within the target tile bounds

        public float roation;
        public int old;
        public int holder;
        public bool nonCollision;

        private Game game;

        public Entity(Game game)
            : base(game)
        {

        }


        //makes new collision box form the original texture, if the entity has switch textures, or turned
        public virtual Rectangle CollisionBox
        {
            
            get
            {
                

                int posX = (int)position.X;
                int posY = (int)position.Y;

                // The width is one frame of the first animation, not the whole sheet, and offset
                // shifts only X. It reads animatedTextures[0], so load must have run first.
                return new Rectangle(posX - (int)this.origin.X - (int)offset.X, posY - (int)this.origin.Y, this.animatedTextures[0].myTexture.Width / animatedTextures[0].framecount, this.animatedTextures[0].myTexture.Height);
            }
        }

        //loads the look of the bear, its walking animation, and puts the origin in the middle of a frame
        protected void load(string asset, int frameCount)
        {
            AnimatedSprite walk = new AnimatedSprite(Vector2.Zero, 1f, 1f);
            walk.Load(Game.Content, asset, frameCount, 4, true);
            // Origin is the centre of one frame. For example, a 96x40 sheet with 3 frames gives
            // (16, 20). Integer division rounds odd sizes down.
            origin = new Vector2(walk.myTexture.Width / frameCount / 2, walk.myTexture.Height / 2);
            walk.Origin = origin;
            animatedTextures.Add(walk);
            currentAnimatedTexture = walk;
        }

        //walks to the closest tile of the roof, stops there and hits it until it breaks, then goes for another
        public void update(GameTime gameTime, TileManager skyscraper)
        {
            // Retarget only when there is no target or it has broken. Losing the target also lets
            // the bear walk again.
            if (lastTileTarget == null || lastTileTarget.exist == false)
            {
                lastTileTarget = null;
                movable = true;
                foreach (Tile tile in skyscraper.TileArray)
                {
                    // The nearest tile that still exists wins. On equal distances the first one in
                    // array order is kept.
                    if (tile.exist == true && (lastTileTarget == null || Vector2.Distance(position, tile.position) < Vector2.Distance(position, lastTileTarget.position)))
                    {
                        lastTileTarget = tile;
                    }
                }
                if (lastTileTarget == null)
                {
                    // With no standing tiles left, the bear stays put and its animation does not
                    // advance.
                    return;
                }
                targetPos = lastTileTarget.position;
            }

            if (movable == true)
            {
                Vector2 direction = targetPos - position;
                // The bear stops once the centres are within its own origin.X plus the tile's
                // origin.X.
                if (direction.Length() <= origin.X + lastTileTarget.origin.X)
                {
                    movable = false;
                    timer = 0;
                }
                else
                {
                    direction.Normalize();
                    // Speed is applied per update call and is not scaled by elapsed time.
                    position += direction * speed;
                }
            }
            else
            {
                timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                // The bear attacks every attackColldown ms (550 by default). check marks the tile
                // gone once its hitpoints reach zero.
                if (timer > attackColldown)
                {
                    timer = 0;
                    lastTileTarget.hitpoints -= damage;
                    lastTileTarget.check();
                }
            }

            currentAnimatedTexture.UpdateFrame((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        public void draw(SpriteBatch spriteBatch)
        {
            currentAnimatedTexture.DrawFrame(spriteBatch, position, roation);
        }

    }
}
