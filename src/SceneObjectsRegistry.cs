/*
 * Tracks the live zombies and triggered spells in the scene through a static instance. Adding or
 * removing a zombie raises OnChangeCountZombie with the new count. FindNearestZombie searches the
 * list within a radius. ClearScene destroys bonus zombies, tracked zombies and triggered spells
 * after short random delays. For each triggered spell it first credits one use back to the user's
 * saves, then empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// An order of -10 runs this Awake after ResourcesLoader (-100) but before default-order scripts,
/// so they can register with the instance.
/// </summary>
[DefaultExecutionOrder(-10)]
public class SceneObjectsRegistry : MonoBehaviour
{
    public static SceneObjectsRegistry instance;
    /// <summary>
    /// Each subscriber gets the zombie count as it stands after the add or remove.
    /// </summary>
    public static event Action<int> OnChangeCountZombie;

    public List<Zombie> zombies = new List<Zombie>();
    public List<TriggerInvoker> trigeredSpells = new List<TriggerInvoker>();

    private void Awake()
    {
        instance = this;
        // Awake replaces the lists, so any entries serialized in the inspector are discarded.
        zombies = new List<Zombie>();
        trigeredSpells = new List<TriggerInvoker>();
    }

    internal void AddTrigeredSpell(TriggerInvoker spell)
    {
        trigeredSpells.Add(spell);
    }
    internal void RemoveTrigeredSpell(TriggerInvoker spell)
    {
        trigeredSpells.Remove(spell);
    }

    public void AddZombie(Zombie zombie)
    {
        zombies.Add(zombie);
        CallEventChangeCount();
    }

    public void RemoveZombie(Zombie zombie)
    {
        // The event fires even if the zombie was not in the list and the count did not change.
        zombies.Remove(zombie);
        CallEventChangeCount();
    }

    /// <summary>
    /// The zombie nearest to center within radius, or null.
    /// </summary>
    public Zombie FindNearestZombie(Vector2 center, float radius)
    {
        Zombie nearest = null;
        // Starting from radius means a zombie farther away than radius is never chosen. If no
        // zombie is within range, the method returns null.
        float nearestDistance = radius;
        for (int i = 0; i < zombies.Count; i++)
        {
            float distance = Vector2.Distance(center, zombies[i].transform.position);
            // Because the test is <=, on a tie the later zombie in the list wins; at distances 3
            // and 3 with radius 5, the second is returned.
            if (distance <= nearestDistance)
            {
                nearest = zombies[i];
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public void ClearScene()
    {
        // The bonus zombies are copied to an array before the loop.
        Zombie_Bonus[] zombiesBonus = Zombie_Bonus.allZombies.ToArray();
        for (int i = 0; i < zombiesBonus.Length; i++)
        {
            // Each destroy gets its own delay from 0 to 0.5 seconds, so removals are staggered
            // rather than all in one frame.
            Destroy(zombiesBonus[i].gameObject, UnityEngine.Random.Range(0f, 0.5f));
        }

        for (int i = 0; i < zombies.Count; i++)
        {
            Destroy(zombies[i].gameObject, UnityEngine.Random.Range(0f, 0.5f));
        }
        for (int i = 0; i < trigeredSpells.Count; i++)
        {
            // Each spell still in the scene is refunded one use to the user's count before its
            // object is destroyed.
            UserSaves.instance.AddCountSpell(trigeredSpells[i].id, 1);
            Destroy(trigeredSpells[i].gameObject, UnityEngine.Random.Range(0f, 0.5f));
        }
        // The lists are cleared right away, even though the objects are destroyed later. Clearing
        // them does not raise OnChangeCountZombie.
        trigeredSpells.Clear();
        zombies.Clear();
    }

    private void CallEventChangeCount()
    {
        if (OnChangeCountZombie != null)
            OnChangeCountZombie(zombies.Count);
    }
}
