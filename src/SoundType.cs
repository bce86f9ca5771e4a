/// <summary>
/// Sound table column 3 holds the number: 0 Sound, 1 Music. The sound switch mutes Sound, the
/// music switch mutes Music.
/// </summary>
public enum SoundType
{
    Sound,
    Music,
}
