/*
 * Configures an Entity subclass with speed 1, 4 hitpoints and damage 2, then loads its sprite
 * sheet.
 */
using Microsoft.Xna.Framework;

namespace LuftTragen.Entity.Bears
{
    class HeavyBear : Entity
    {
        public HeavyBear(Game game)
            : base(game)
        {
            speed = 1f;
            hitpoints = 4;
            damage = 2;
            load("Entitys\\Bears\\HeavyBear-sprite-sheet", 3);
        }
    }
}
