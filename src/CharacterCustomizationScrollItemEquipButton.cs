/// <summary>
/// Equips its card's item as the saved choice for that item's character and category.
/// </summary>
public class CharacterCustomizationScrollItemEquipButton : AbstractButton
{
    private CharacterCustomizationItemConfig _customizationItemConfig;

    public void Init(CharacterCustomizationItemConfig config)
    {
        this._customizationItemConfig = config;
    }

    private void EquipCustomizationItem()
    {
        // Init must run first; the config supplies the character, category and item name.
        GameSettings.GetEquippedItem(_customizationItemConfig.Character, _customizationItemConfig.Category).Equip(_customizationItemConfig);
    }

    protected override void ButtonAction()
    {
        this.EquipCustomizationItem();
    }
}
