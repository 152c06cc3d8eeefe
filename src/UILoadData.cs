using System;

/// <summary>
/// Entry of a window prefab in ResourcesLoader.
/// </summary>
[Serializable]
public class UILoadData : LoadData
{
    public ID_Window type;
}
