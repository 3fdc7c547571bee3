using LuftTragen.Entity;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LuftTragen.Entity.Bears;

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
