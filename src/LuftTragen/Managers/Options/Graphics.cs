/*
 * Keeps a GraphicsDeviceManager's fullscreen mode in line with a requested flag. When the two
 * differ, it writes the new value into the OptionManager's "graphics" section, applies the change
 * to the device and saves the settings file. When they already match, nothing is written. The
 * first branch only switches to windowed when windowed is requested, so the second check can't
 * reverse it, and at most one switch happens per call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LuftTragen.Managers.Options
{
    class Graphics
    {
        private OptionManager optionManager;

        public Graphics(OptionManager optionManager)
        {
            this.optionManager = optionManager;
        }
        public void editFullscreen(GraphicsDeviceManager fullscreenManager, bool fullscreen)
        {
            if (fullscreenManager.IsFullScreen == true)
            {
                if (fullscreen == false)
                {
                    optionManager.options["graphics"]["fullscreen"] = "false";
                    fullscreenManager.IsFullScreen = false;
                    fullscreenManager.ApplyChanges();
                    optionManager.Save();
                }
            }
            if (fullscreenManager.IsFullScreen == false)
            {
                if (fullscreen == true)
                {
                    optionManager.options["graphics"]["fullscreen"] = "true";
                    fullscreenManager.IsFullScreen = true;
                    fullscreenManager.ApplyChanges();
                    optionManager.Save();
                }
            }
        }
    }
}
