using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps a copy of the save (as JSON) in the platform's saved games.
/// </summary>
public static class GPS_CloudSaver
{
    const string nameSavedGame = "UserSave";
    const string keyFirstRunPulled = "IsFirstRunPulledSaveFromCloud";

    public static event Action<bool> OnDataLoadedFromCloud;

    public static bool IsFirstRunPulledSaveFromCloud
    {
        get { return PlayerPrefs.GetInt(keyFirstRunPulled, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(keyFirstRunPulled, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Nothing is sent while the player is not signed in.
    /// </summary>
    public static void PushGameDataToCloud()
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        byte[] data = Encoding.UTF8.GetBytes(UserSaves.instance.GetSavedDataAsJsonString());
        CloudSaves.Push(nameSavedGame, data, (success) =>
        {
            Debug.Log("Push save to cloud: " + success);
        });
    }

    /// <summary>
    /// Applies the cloud copy, if the cloud holds one, and reports whether the pull succeeded. An
    /// empty cloud is a success that leaves the local save as it is.
    /// </summary>
    public static void PullGameDataFromCloud()
    {
        CloudSaves.Pull(nameSavedGame, (success, data) =>
        {
            Debug.Log("Pull save from cloud: " + success);
            if (success && data.Length > 0)
            {
                UserSave save = JsonUtility.FromJson<UserSave>(Encoding.UTF8.GetString(data));
                UserSaves.instance.Load(save);
            }

            if (OnDataLoadedFromCloud != null)
            {
                OnDataLoadedFromCloud(success);
            }
        });
    }
}
