/*
 * An enemy entity set up with speed 2.5, one hitpoint and one damage, which then loads its bear
 * sprite sheet.
 */
using Microsoft.Xna.Framework;

namespace LuftTragen.Entity.Bears
{
    class FastBear : Entity
    {
        public FastBear(Game game)
            : base(game)
        {
            speed = 2.5f;
            hitpoints = 1;
            damage = 1;
            load("Entitys\\Bears\\FastBear-sprite-sheet", 3);
        }
    }
}
