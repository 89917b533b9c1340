using System.Collections.Generic;

namespace MapDataParser
{
    /// <summary>
    /// A map's zombies: the hit point multiplier and its waves in order.
    /// </summary>
    [System.Serializable]
    public class SpawnData
    {
        [System.Serializable]
        public class Wave
        {
            public List<Spawn> zombies;
        }

        /// <summary>
        /// count zombies of one type, zombie being a Constants.ZCZombie name.
        /// </summary>
        [System.Serializable]
        public class Spawn
        {
            public string zombie;
            public int count;
        }

        public float hitPointMul;
        public List<Wave> waves;
    }
}
