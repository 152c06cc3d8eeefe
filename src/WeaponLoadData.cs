using System;

/// <summary>
/// Entry of a weapon prefab in ResourcesLoader.
/// </summary>
[Serializable]
public class WeaponLoadData : LoadData
{
    public ID_Weapon type;
}
