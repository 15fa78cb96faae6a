/// <summary>
/// Clears the saved choice for its card item's character and category, setting it to None.
/// </summary>
public class CharacterCustomizationScrollItemUnequipButton : AbstractButton
{
    private CharacterCustomizationItemConfig _customizationItemConfig;

    public void Init(CharacterCustomizationItemConfig config)
    {
        this._customizationItemConfig = config;
    }

    private void UnequipCustomizationItem()
    {
        // Unequip raises its event only when the saved name was something other than None.
        GameSettings.GetEquippedItem(_customizationItemConfig.Character, _customizationItemConfig.Category).Unequip();
    }

    protected override void ButtonAction()
    {
        this.UnequipCustomizationItem();
    }
}
