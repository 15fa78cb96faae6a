/// <summary>
/// Splits audio into two groups, sound and music.
/// </summary>
public enum SoundGroup
{
    sound,
    music
}
