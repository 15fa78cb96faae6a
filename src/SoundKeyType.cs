/// <summary>
/// Two kinds of sound key: a key or a tag.
/// </summary>
public enum SoundKeyType
{
    key,
    tag
}
