/*
 * Holds a player's position, mouse aim direction, rotation, speed, and alive and smart-bomb flags
 * as public fields.
 */
using System;
using Microsoft.Xna.Framework;


namespace LuftTragen.Entity
{
    class PlayerEntity
    {
        public Vector2 position;
        public Vector2 mouseposition;
        public Vector2 directionToMouse;
        public Boolean smartbombAnimation;
        public Boolean isAlive;
        public Vector2 origin;
        public float rotation;
        public float speed;

    }
}
