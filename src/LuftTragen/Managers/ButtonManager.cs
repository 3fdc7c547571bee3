using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LuftTragen.Managers
{
    /// <summary>
    /// Base for buttons. It swaps between the idle and hover textures and reports clicks by
    /// comparing two mouse states.
    /// </summary>
    abstract class ButtonManager
    {
        protected Texture2D texture;
        protected Texture2D hoverTexture;
        protected Texture2D idelTexture;
        
        protected Vector2 position;
     
        protected Rectangle buttonRectangle;

        public ButtonManager(Texture2D texture, Texture2D hoverTexture, Vector2 position)
        {
            this.texture = texture;
            // Keeps the starting texture so the hover swap can be undone.
            this.idelTexture = texture;
            this.hoverTexture = hoverTexture;
            this.position = position;
            

            //easer to sett may the boumndaries with the far bneter
            buttonRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
            
        }

        public virtual void Update(MouseState mState)
        {
           

        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, Color.White);
        }

        /// <summary>
        /// checks if the mouse is standing on the button
        /// </summary>
        /// <param name="mState">The mouse state </param>
        /// <returns>true or false</returns>
        public bool isHower(MouseState mState)
        {
         
            // The cursor is tested as a 1x1 rectangle.
            Rectangle mRect = new Rectangle(mState.X, mState.Y, 1, 1);
            // The hit area is rebuilt from the current texture on every call, so it follows
            // whichever texture is showing.
            Rectangle buttonRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);

            if (buttonRectangle.Intersects(mRect))
            {
                return true;
            }
                

            return false;    
             
        }
        /// <summary>
        /// check if the button is pressed
        /// </summary>
        /// <param name="mState">The current position</param>
        /// <param name="oldState">the old position</param>
        /// <returns></returns>
        public bool isButtonPressed(MouseState mState, MouseState oldState)
        {
            

            Rectangle mRect = new Rectangle(mState.X, mState.Y, 1, 1);
            Rectangle buttonRectangle = new Rectangle((int)position.X,(int) position.Y, texture.Width, texture.Height);

            //on hover
            if (buttonRectangle.Intersects(mRect))
            {
                // The rectangle is rebuilt after the swap, so the click test below uses the hover
                // texture's size.
                texture = hoverTexture;
                buttonRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
            }
            else
            {
                texture = idelTexture;
            }

            //if the button region where clicked and the old mouse state is released sucesfully return true

            if (buttonRectangle.Intersects(mRect) && mState.LeftButton == ButtonState.Pressed &&  oldState.LeftButton==ButtonState.Released)
            {
                return true;
            }
            
            return false;
                
        }
        /// <summary>
        /// Only drops the references. After this, Draw and the hover checks would read a null
        /// texture.
        /// </summary>
        public void Unload()
        {
            hoverTexture = null;
            idelTexture = null;
            texture = null;
        }
    }
}
