/// <summary>
/// Character customization categories; None is value 0, so it is the default.
/// </summary>
public enum CharacterCustomizationCategoryType
{
    None,
    Chest,
    Face,
    Head,
    Legs
}
