using System;
using UnityEngine;

/// <summary>
/// Entry of ResourcesLoader: the prefab at a Resources path, loaded on first use and kept until
/// ClearLoadedObject.
/// </summary>
[Serializable]
public class LoadData
{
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

    /// <summary>
    /// Drops the reference only; Resources.UnloadUnusedAssets frees the prefab afterwards.
    /// </summary>
    public void ClearLoadedObject()
    {
        loadedObject = null;
    }
}
