using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen.Misc
{
    /// <summary>
    /// Plays a one-row sprite sheet of framecount equal-width frames.
    /// </summary>
    class AnimatedSprite
    {
        public int framecount;
        public Texture2D myTexture; // the animated texture
        private float TimePerFrame; // each frame last 
        public int Frame; // the frame that is being displayed right now
        private float TotalElapsed; // tells the hwo much of the milliseconds have passed inbetween frams
        private bool Paused; 
        private bool looped; //should the animations loop itself 

        public float Rotation, Scale, Depth;
        public Vector2 Origin; 

        public AnimatedSprite(Vector2 origin, float scale, float depth)
        {
            Origin = origin;
            Scale = scale;
            Depth = depth;
        }

        public void Load(ContentManager content, string asset, int frameCount, int framesPerSec, bool looped)
        {
            framecount = frameCount;
            myTexture = content.Load<Texture2D>(asset);
            // Seconds per frame, so UpdateFrame expects elapsed in seconds; 10 frames per second
            // gives 0.1.
            TimePerFrame = 1.0f / framesPerSec;
            Frame = 0;
            TotalElapsed = 0;
            Paused = false;
            this.looped = looped;
        }


        public void Load(Texture2D texture, int frameCount, int framesPerSec, bool looped)
        {
            framecount = frameCount;
            myTexture=texture;
            TimePerFrame = 1.0f / framesPerSec;
            Frame = 0;
            TotalElapsed = 0;
            Paused = false;
            this.looped = looped;
        }

        public void UpdateFrame(float elapsed)
        {
            if (Paused)
            {
                return;
            }

            // add the passed time to the elapsed time
            TotalElapsed += elapsed;
            
            // if the elapsed time is longer than a frame then its time to change the frame
            if (TotalElapsed > TimePerFrame)
            {
                // Looped: the last frame steps to framecount and the modulo wraps it to 0. Not
                // looped: it is stepped back and holds framecount - 1.
                if (Frame != framecount)
                {
                    Frame++;
                }
                if (Frame == framecount && !looped)
                {
                    Frame--;
                }
                // make sure we stay within the range of 0 and the FrameCount
                Frame = Frame % framecount;
                // Subtracting keeps the leftover time; at most one frame advances per call.
                TotalElapsed -= TimePerFrame;
            }
        }



        public void DrawFrame(SpriteBatch batch, Vector2 screenPos, float roation)
        {
            // get the width of a frame
            int FrameWidth = myTexture.Width / framecount;
            
            // calculate the frame x position on the sprite sheet
            Rectangle sourcerectangle = new Rectangle(FrameWidth * Frame,0,FrameWidth, myTexture.Height);
            
            // render the current frame
            batch.Draw(myTexture, screenPos, sourcerectangle, Color.White, roation, Origin, Scale,SpriteEffects.None,Depth);

        }
    }
}
