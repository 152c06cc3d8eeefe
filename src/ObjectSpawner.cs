using System.Collections;
using UnityEngine;

/// <summary>
/// Part of a spell: spawns count x powerMod of its prefabs at random points within radius around
/// it, one every interval seconds, then goes.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    [SerializeField]
    GameObject[] prefabs;
    [SerializeField]
    int count;
    [SerializeField]
    float radius;
    [SerializeField]
    float interval;

    [HideInInspector]
    public float powerMod = 1;

    IEnumerator Start()
    {
        int total = Mathf.RoundToInt(count * powerMod);
        for (int i = 0; i < total; i++)
        {
            if (i > 0 && interval > 0)
            {
                yield return new WaitForSeconds(interval);
            }

            Vector3 position = transform.position + (Vector3)(Random.insideUnitCircle * radius);
            Instantiate(prefabs[Random.Range(0, prefabs.Length)], position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
