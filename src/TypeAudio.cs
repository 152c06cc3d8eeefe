/// <summary>
/// Labels audio as one of two kinds: music or sound.
/// </summary>
public enum TypeAudio
{
    music,
    sound
}
