/*
 * Defines a bear enemy with its speed, hit points and damage, and loads its sprite sheet.
 */
using Microsoft.Xna.Framework;

namespace LuftTragen.Entity.Bears
{
    class Bear : Entity
    {
        
        public Bear(Game game):base(game)
        {
            speed = 1.5f;
            hitpoints = 2;
            damage = 1;
            load("Entitys\\Bears\\Bear-sprite-sheet", 3);
        }
        
        }
    
}
