using System.Collections.Generic;

namespace LuftTragen.Managers.Misc
{
    //a wave of bears
    class Wave
    {
        /// <summary>
        /// The constructor only stores the per-kind counts. enemies starts empty and is not filled
        /// here.
        /// </summary>
        public List<Entity.Entity> enemies = new List<Entity.Entity>();

        //how many bears of each kind the wave brings
        public int bears, fastBears, heavyBears, bossBears;

        public Wave(int bears, int fastBears, int heavyBears, int bossBears)
        {
            this.bears = bears;
            this.fastBears = fastBears;
            this.heavyBears = heavyBears;
            this.bossBears = bossBears;
        }
    }
}
