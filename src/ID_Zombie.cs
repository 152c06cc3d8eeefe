/// <summary>
/// Zombie kinds named by Spawner's groups; ResourcesLoader gives the prefab for each type.
/// </summary>
public enum ID_Zombie
{
    Simple,
    Fast,
    Fat,
    Armored,
    Boss
}
