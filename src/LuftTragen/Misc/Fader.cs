/*
 * Holds an alpha value that moves by a fixed step on each Uppdate call, with no clamping: reset
 * sets it to 0, and revers sets it to 1 and turns the step negative at 0.6 times its size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LuftTragen.Misc
{
    class Fader
    {
        float alphaValue;
        float fadeIncrement;
        double fadeDelay;

        public Fader(float speed, double delay)
        {
            fadeDelay = delay;
            fadeIncrement = speed;
        }

        public void Uppdate()
        {
            alphaValue += fadeIncrement;
        }

        public float AlphaValue
        {
            get { return alphaValue; }
        }

        public void reset()
        {
            alphaValue = 0;
        }

        public void revers()
        {
            // With speed 0.1 the step becomes -0.06, so alpha falls from 1 to below 0 after 17
            // calls.
            fadeIncrement *= -0.6f;
            alphaValue = 1;
        }
    }
}
