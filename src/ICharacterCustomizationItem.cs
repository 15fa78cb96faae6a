/// <summary>
/// A cosmetic item instantiated onto a character; the loader tags it with its category and
/// destroys it when the category's item changes.
/// </summary>
public interface ICharacterCustomizationItem
{
    CharacterCustomizationCategoryType Category { get; set; }

    void Init(CharacterCustomizationItemLoader trackedCharacter);

    void Destroy();
}
