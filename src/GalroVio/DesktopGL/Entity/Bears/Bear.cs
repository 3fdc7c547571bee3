using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LuftTragen.Entity.Bears
{
    class Bear : Entity
    {
        
        public Bear(Game game):base(game)
        {
            
        }
        
        }
    
}
