/// <summary>
/// Stored in prefs as its int value; None (0) means no character is set.
/// </summary>
public enum RunnerCharacterID
{
    None = 0,
    NoLick = 1,
    Simka = 2,
    Verta = 3
}
