/// <summary>
/// What SoundManager asks of every loader it keeps: follow the sound and music switches.
/// </summary>
public interface ISoundLoader
{
    void SetSoundMute(bool isMute);

    void SetMusicMute(bool isMute);
}
