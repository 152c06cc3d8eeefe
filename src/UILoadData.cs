using System;
using UnityEngine;

/// <summary>
/// Entry of a window prefab in ResourcesLoader: the prefab at a Resources path, loaded on first use
/// and kept.
/// </summary>
[Serializable]
public class UILoadData
{
    public ID_Window type;
    public string path;

    GameObject loadedObject;

    public GameObject GetObject()
    {
        if (loadedObject == null)
        {
            loadedObject = Resources.Load<GameObject>(path);
        }
        return loadedObject;
    }
}
