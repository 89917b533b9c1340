namespace MapDataParser
{
    /// <summary>
    /// What winning a map pays.
    /// </summary>
    [System.Serializable]
    public class MapReward
    {
        public int dollar;
        public int exp;
        public int gold;
    }
}
