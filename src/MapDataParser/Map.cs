namespace MapDataParser
{
    /// <summary>
    /// One mission map from the map data JSON; mapName is also its scene's name.
    /// </summary>
    [System.Serializable]
    public class Map
    {
        public string mapName;
        public string mapDesc;
        public string recommendWeapon;
        public MapReward reward;
        public SpawnData spawnData;
    }
}
