using Microsoft.Xna.Framework;

namespace LuftTragen.Entity.Bears
{
    class HeavyBear : Entity
    {
        public HeavyBear(Game game)
            : base(game)
        {
        }
    }
}
