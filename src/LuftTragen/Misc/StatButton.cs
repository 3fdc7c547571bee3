/*
 * A button that keeps its position and a hit rectangle the size of its texture, but overrides
 * Update with an empty body, so mouse state never changes it.
 */
using LuftTragen.Managers;
using LuftTragen.Managers.Misc;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace LuftTragen.Misc
{
    class StatButton : ButtonManager
    {
        public StatButton(Texture2D texture, Texture2D hoverTexture, Vector2 position) : base (texture, hoverTexture, position)
        {
            this.texture = texture;
            this.position = position;
            buttonRectangle = new Rectangle((int)position.X, (int)position.Y, texture.Width, texture.Height);
        }

        public override void Update(MouseState mState)
        {
            return;
        }
    }
}
