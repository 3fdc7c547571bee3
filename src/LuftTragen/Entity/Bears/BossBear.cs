/*
 * Configures the boss bear entity's speed, hitpoints and damage, then loads its sprite sheet.
 */
using Microsoft.Xna.Framework;

namespace LuftTragen.Entity.Bears
{
    class BossBear : Entity
    {
        public BossBear(Game game) : base(game)
        {
            speed = 0.8f;
            hitpoints = 12;
            damage = 2;
            load("Entitys\\Bears\\BossBear-sprite-sheet", 3);
        }
    }
}
