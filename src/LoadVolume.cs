/*
 * Scales an AudioSource by the stored sound or music setting and mutes it when that channel is
 * off. The setting is reapplied on enable and on every settings change.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class LoadVolume : MonoBehaviour
{
    public TypeAudio typeAudio;
    private AudioSource m_audioSource;
    private float startValueVolume = 1;

    void OnEnable()
    {
        GetSettingFromAudionData();
        AudioData.OnChangeSetting += GetSettingFromAudionData;
    }

    void OnDisable()
    {
        AudioData.OnChangeSetting -= GetSettingFromAudionData;
    }

    void Awake()
    {
        m_audioSource = GetComponent<AudioSource>();
        // Awake runs before OnEnable, so the authored volume is captured as the base before the
        // first apply. For example, an authored 0.5 with volumeSound 0.8 plays at 0.4.
        startValueVolume = m_audioSource.volume;
    }

    /// <summary>
    /// Метод считывает значения из AudioData и устанавливает их в AudioSource
    /// </summary>
    public void GetSettingFromAudionData()
    {
        if (typeAudio == TypeAudio.sound)
        {
            m_audioSource.volume = (AudioData.audioSetting.enableSound) ? (AudioData.audioSetting.volumeSound * startValueVolume) : 0;
        }
        else if (typeAudio == TypeAudio.music)
        {
            m_audioSource.volume = (AudioData.audioSetting.enableMusic) ? (AudioData.audioSetting.volumeMusic * startValueVolume) : 0;
        }
        // For any type other than sound, mute follows the music flag.
        m_audioSource.mute = !((typeAudio == TypeAudio.sound) ? (AudioData.audioSetting.enableSound) : (AudioData.audioSetting.enableMusic));
    }
}
