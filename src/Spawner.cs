using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns the selected level's zombies wave by wave. The program is picked by the selected season
/// and level, starts when the game play begins and stops on the way back to the meta game.
/// </summary>
public class Spawner : MonoBehaviour
{
    [System.Serializable]
    public struct SpawnGroup
    {
        public ID_Zombie type;
        public int count;
        [Tooltip("Seconds before each zombie of the group")]
        public float delaySpawn;
    }

    [System.Serializable]
    public struct SpawnWave
    {
        [Tooltip("Seconds before the wave starts")]
        public float delayStartWave;
        public SpawnGroup[] groups;
    }

    [System.Serializable]
    public struct LevelProgramm
    {
        public SpawnWave[] waves;
    }

    [System.Serializable]
    public struct SeasonProgramms
    {
        public LevelProgramm[] levels;
    }

    public static Spawner instance;

    [Tooltip("Indexed by season, then by level")]
    public SeasonProgramms[] seasons;
    public Transform[] spawnPoints;

    bool isPaused;
    bool isSpawnComplete;
    int countSpawned;
    int countTotal;

    /// <summary>
    /// While paused no time counts toward the next spawn.
    /// </summary>
    public bool IsPaused { get { return isPaused; } set { isPaused = value; } }
    public float ProgressSpawnProgramm { get { return countTotal == 0 ? 0 : (float)countSpawned / countTotal; } }
    public bool IsSpawnComplete { get { return isSpawnComplete; } }

    LevelProgramm selectedProgramm
    {
        get { return seasons[UserSaves.instance.IndexSelectedSeason].levels[UserSaves.instance.IndexSelectedLevel]; }
    }

    void Awake()
    {
        instance = this;
        GamePlayManager.instance.OnEnterToGame += StartProgrammSpawn;
        GamePlayManager.instance.OnEnterToMetaGame += StopProgrammSpawn;
    }

    void OnDestroy()
    {
        GamePlayManager.instance.OnEnterToGame -= StartProgrammSpawn;
        GamePlayManager.instance.OnEnterToMetaGame -= StopProgrammSpawn;
    }

    /// <summary>
    /// Starts the selected level's program from its beginning, dropping one already running.
    /// </summary>
    public void StartProgrammSpawn()
    {
        StopAllCoroutines();
        StartCoroutine(ProgrammSpawn(selectedProgramm));
    }

    void StopProgrammSpawn()
    {
        StopAllCoroutines();
        isSpawnComplete = false;
        countSpawned = 0;
    }

    IEnumerator ProgrammSpawn(LevelProgramm programm)
    {
        isSpawnComplete = false;
        countSpawned = 0;
        countTotal = 0;
        for (int w = 0; w < programm.waves.Length; w++)
        {
            for (int g = 0; g < programm.waves[w].groups.Length; g++)
            {
                countTotal += programm.waves[w].groups[g].count;
            }
        }

        for (int w = 0; w < programm.waves.Length; w++)
        {
            SpawnWave wave = programm.waves[w];
            yield return WaitUnpaused(wave.delayStartWave);

            for (int g = 0; g < wave.groups.Length; g++)
            {
                SpawnGroup group = wave.groups[g];
                for (int i = 0; i < group.count; i++)
                {
                    yield return WaitUnpaused(group.delaySpawn);
                    Spawn(group.type);
                    countSpawned++;
                }
            }
        }

        isSpawnComplete = true;
    }

    /// <summary>
    /// Waits at least one frame, counts only unpaused time, and ends only while not paused.
    /// </summary>
    IEnumerator WaitUnpaused(float seconds)
    {
        float timePassed = 0;
        do
        {
            yield return null;
            if (!isPaused)
            {
                timePassed += Time.deltaTime;
            }
        }
        while (timePassed < seconds || isPaused);
    }

    void Spawn(ID_Zombie type)
    {
        GameObject prefab = ResourcesLoader.instance.LoadZombiePrefabByType(type);
        Transform point = spawnPoints[Random.Range(0, spawnPoints.Length)];
        Instantiate(prefab, point.position, Quaternion.identity);
    }
}
