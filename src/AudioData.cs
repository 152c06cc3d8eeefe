/*
 * Keeps the sound and music settings in one static struct that is stored as JSON in PlayerPrefs.
 * The static constructor runs on the first use of any member. It writes defaults (both channels
 * enabled, both volumes 1) when no saved entry exists, and otherwise reads the saved entry. Each
 * property setter updates the struct, saves it and then raises OnChangeSetting, so listeners read
 * values that are already stored. Writing the audioSetting fields directly neither saves nor
 * notifies.
 */
using UnityEngine;
using System;
[AddComponentMenu("Audio/AudioData")]
public static class AudioData
{
    public static event Action OnChangeSetting;

    /// <summary>
    /// PlayerPrefs key under which the whole settings struct is kept as one JSON string.
    /// </summary>
    private const string keySavePrefs = "CustomAudioSetting";

    /// <summary>
    /// Serializable so that JsonUtility can write and read its four public fields.
    /// </summary>
    [Serializable]
    public struct AudioCustumSetting
    {
        public bool enableSound;
        public bool enableMusic;
        public float volumeSound;
        public float volumeMusic;

        public AudioCustumSetting(bool _enableSound, bool _enableMusic, float _volumeSound, float _volumeMusic)
        {
            enableSound = _enableSound;
            enableMusic = _enableMusic;
            volumeSound = _volumeSound;
            volumeMusic = _volumeMusic;
        }
    }

    public static AudioCustumSetting audioSetting;

    static AudioData()
    {
        if (!PlayerPrefs.HasKey(keySavePrefs))
        {
            audioSetting = new AudioCustumSetting(true, true, 1f, 1f);
            SaveAudioOptions();
        }
        else
        {
            LoadAudioOptions();
        }
       
    }

    public static void SaveAudioOptions()
    {
        string json = JsonUtility.ToJson(audioSetting);
        PlayerPrefs.SetString(keySavePrefs, json);
    }

    public static void LoadAudioOptions()
    {
        string json = PlayerPrefs.GetString(keySavePrefs);
        // Replaces the whole struct with the stored copy rather than merging into the current
        // values.
        audioSetting = JsonUtility.FromJson<AudioCustumSetting>(json);
    }

    public static void CallEventChangeSetting()
    {
        OnChangeSetting?.Invoke();
    }

    public static float volumeMusic
    {
        get
        {
            return audioSetting.volumeMusic;
        }
        // All four setters use the same order: change the field, persist, then notify.
        set
        {
            audioSetting.volumeMusic = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
    }

    public static float volumeSound
    {
        get
        {
            return audioSetting.volumeSound;
        }
        set
        {
            audioSetting.volumeSound = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
    }

    public static bool enableSound
    {
        get
        {
            return audioSetting.enableSound;
        }
        set
        {
            audioSetting.enableSound = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
    }
    public static bool enableMusic
    {
        get
        {
            return audioSetting.enableMusic;
        }
        set
        {
            audioSetting.enableMusic = value;
            SaveAudioOptions();
            CallEventChangeSetting();
        }
    }
}
