using System.Collections.Generic;
using UnityEngine;
using ZCEvent = Constants.ZCEvent;
using ZCZombie = Constants.ZCZombie;
using ZCSound = Constants.ZCSound;

/// <summary>
/// Raises the chosen map's waves at the spawn points and tracks every zombie of the mission: a
/// wave starts when the one before is cleared, and clearing the last one wins the mission.
/// </summary>
public class WalkerSpawner : MonoBehaviour
{
    const float spawnSpacing = 1.5f;

    public Transform[] spawnPoints;

    static WalkerSpawner ins;
    public static WalkerSpawner Ins
    {
        get { return ins; }
    }

    private List<MapDataParser.SpawnData.Wave> waves;
    private int waveIdx = -1;
    private List<BaseZombie> aliveZombies = new List<BaseZombie>();

    void Awake()
    {
        ins = this;
        EventManager.registerIfNotRegister(ZCEvent.ZombieDie.ToString(), OnZombieDie);
    }

    void OnDestroy()
    {
        EventManager.removeListener(ZCEvent.ZombieDie.ToString(), OnZombieDie);
    }

    public void Begin()
    {
        if (waveIdx >= 0)
        {
            return;
        }
        waves = Configurator.Ins.GetMapData(Controller.Ins.GetChooseMapLevel()).spawnData.waves;
        SpawnNextWave();
    }

    private void SpawnNextWave()
    {
        waveIdx++;
        int i = 0;
        bool hasBoomer = false;
        foreach (MapDataParser.SpawnData.Spawn spawn in waves[waveIdx].zombies)
        {
            ZCZombie zombieName = (ZCZombie)System.Enum.Parse(typeof(ZCZombie), spawn.zombie);
            hasBoomer |= zombieName == ZCZombie.Boomer;
            for (int n = 0; n < spawn.count; n++, i++)
            {
                Transform point = spawnPoints[i % spawnPoints.Length];
                GameObject goZombie = Instantiate(ResourceLoader.Ins.GetMiscResource(Prop.Ins.GetResourceName(zombieName).ToString())) as GameObject;
                // Zombies sharing a point line up behind it.
                goZombie.transform.position = point.position + point.forward * (-spawnSpacing * (i / spawnPoints.Length));
                BaseZombie zombie = goZombie.GetComponent<BaseZombie>();
                Controller.Ins.SetZombieInfo(zombie, zombieName);
                aliveZombies.Add(zombie);
            }
        }
        ZCSound spawnSound = hasBoomer ? ZCSound.ZombieSpawnBoomer : ZCSound.ZombieSpawn1 + Random.Range(0, 4);
        SoundPlayer.Ins.playSound(spawnSound.ToString(), false, false);
    }

    private void OnZombieDie(object data)
    {
        aliveZombies.Remove(data as BaseZombie);
        if (aliveZombies.Count > 0)
        {
            return;
        }
        if (waveIdx == waves.Count - 1)
        {
            EventManager.fire(ZCEvent.OnMissionSuccess.ToString(), null, false);
            return;
        }
        EventManager.fire(ZCEvent.EndWave.ToString(), waveIdx, false);
        Invoker.invoke(() =>
        {
            if (this != null)
            {
                SpawnNextWave();
            }
        }, Configurator.Ins.GetWaveDelay());
    }

    /// <summary>
    /// True once the last wave is out and at most one zombie of it still stands.
    /// </summary>
    public bool IsLastZombieOnMission()
    {
        return waves != null && waveIdx == waves.Count - 1 && aliveZombies.Count <= 1;
    }
}
