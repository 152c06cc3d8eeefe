using System;

/// <summary>
/// Entry of a building grade in ResourcesLoader.
/// </summary>
[Serializable]
public class UpgradedObject : LoadData
{
    public int upgrade;
}
