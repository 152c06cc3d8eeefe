/*
 * Spawns random prefabs around the background at a steady rate while enabled. OnEnable starts a
 * loop that waits the derived delay and then calls Spawn; OnDisable stops it.
 */
using System.Collections;
using UnityEngine;

public class SpawnerSnow : MonoBehaviour
{
    public GameObject[] prefabsEnemy;
    GameObject randomPrefab {
        get {
            return prefabsEnemy[Random.Range(0, prefabsEnemy.Length)];
        }
    }
    public Transform BG;

    public Vector2 offset;
    public Vector2 spawnAreaSize;
    public float lifeTimeEnemy = 5f;
    public float spawnPerSeconds = 1f;
    float deleyOneSpawn;
    public LayerMask maskEnemy;

    void Awake ()
    {
        // Computed once in Awake, so later changes to spawnPerSeconds have no effect; 2 per second
        // gives a 0.5 s delay.
        deleyOneSpawn = 1f / spawnPerSeconds;
    }

    void OnEnable ()
    {
        StartCoroutine(ProgrammSpawn());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void Spawn ()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each axis ranges from minus to plus the size, so the spawn area is twice
            // spawnAreaSize across.
            Vector2 randomOffset = new Vector2(Random.Range(-spawnAreaSize.x, spawnAreaSize.x), Random.Range(-spawnAreaSize.y, spawnAreaSize.y));
            Vector2 spawnPosition = BG.position + (Vector3)offset + (Vector3)randomOffset;
            // Up to five positions are tried, and any with an enemy-layer collider within 1 unit
            // is skipped; if all five are blocked, nothing spawns this tick.
            if (Physics2D.OverlapCircle(spawnPosition, 1f, maskEnemy))
            {
                continue;
            }

            GameObject clone = Instantiate(randomPrefab, spawnPosition, Quaternion.identity);
            // Each spawned object removes itself after lifeTimeEnemy seconds.
            Destroy(clone, lifeTimeEnemy);
            break;
        }
    }

    IEnumerator ProgrammSpawn ()
    {
        while (true)
	    {
            yield return new WaitForSeconds(deleyOneSpawn);
            Spawn();
        }
    }
}
