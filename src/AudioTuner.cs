/*
 * Binds a mute toggle and a volume tuner to one channel of AudioData. The channel is music when
 * type is TypeAudio.music and sound for any other value. OnEnable loads both controls from
 * AudioData, and each later change is written straight back.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioTuner : MonoBehaviour
{
    public TypeAudio type;

    public Toggle toggleMute;
    public TunerByButtons volumeTuner;

    private void OnEnable()
    {
        // Values are pushed into the controls before the handlers are attached, so these first
        // assignments never reach OnChangeVolume or OnMuteChange and are not written back.
        volumeTuner.ValueTuner = type == TypeAudio.music ? AudioData.volumeMusic : AudioData.volumeSound;
        volumeTuner.OnChangeValue += OnChangeVolume;
        toggleMute.isOn = type == TypeAudio.music ? AudioData.enableMusic : AudioData.enableSound;
        toggleMute.onValueChanged.AddListener(OnMuteChange);
    }

    private void OnDisable()
    {
        volumeTuner.OnChangeValue -= OnChangeVolume;
        toggleMute.onValueChanged.RemoveListener(OnMuteChange);
    }

    private void OnChangeVolume(float volume)
    {
        if (type == TypeAudio.music)
            AudioData.volumeMusic = volume;
        else
            AudioData.volumeSound = volume;
    }
    /// <summary>
    /// The toggle state is stored unchanged in the enable flag, so a toggle that is on sets
    /// enableMusic or enableSound to true.
    /// </summary>
    private void OnMuteChange(bool muteState)
    {
        if (type == TypeAudio.music)
            AudioData.enableMusic = muteState;
        else
            AudioData.enableSound = muteState;
    }
}
