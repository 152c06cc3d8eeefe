using System;

/// <summary>
/// Entry of a zombie prefab in ResourcesLoader.
/// </summary>
[Serializable]
public class ZombieLoadData : LoadData
{
    public ID_Zombie type;
}
