using UnityEngine;

/// <summary>
/// A trap spell: stays on the scene, registered in SceneObjectsRegistry, until a zombie comes
/// within radius; then it sets off its impact there and goes.
/// </summary>
public class TriggerInvoker : MonoBehaviour
{
    public ID_Spell id;
    [SerializeField]
    float radius;
    [SerializeField]
    GameObject prefabImpact;

    [HideInInspector]
    public float powerMod = 1;

    void Awake()
    {
        SceneObjectsRegistry.instance.AddTrigeredSpell(this);
    }

    void Update()
    {
        Vector2 center = transform.position;
        for (int i = 0; i < SceneObjectsRegistry.instance.zombies.Count; i++)
        {
            if (Vector2.Distance(center, SceneObjectsRegistry.instance.zombies[i].transform.position) <= radius)
            {
                InvokeImpact();
                return;
            }
        }
    }

    void InvokeImpact()
    {
        ImpactBase.Spawn(prefabImpact, transform.position, powerMod);
        SceneObjectsRegistry.instance.RemoveTrigeredSpell(this);
        // Off before the destroy at the end of the frame, so it cannot fire twice.
        enabled = false;
        Destroy(gameObject);
    }
}
