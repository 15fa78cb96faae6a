/*
 * One card in the customization scroll, showing an item's localized name and whichever of buy,
 * equip or unequip fits its state. Init binds the card to a config and to the equipped-item record
 * for that character and category. The config's OnChanged and the record's OnEquippedItemChanged
 * both refresh the buttons through OnConfigChanged, and OnDestroy drops both subscriptions.
 */
using Zenject;
using UnityEngine;
using TMPro;
using SmartLocalization;

public class CharacterCustomizationScrollItem : BaseScrollItem
{
    [SerializeField]
    private TextMeshPro _nameVisualizer;
    [SerializeField]
    private tk2dSprite _icon;
    [SerializeField]
    private CharacterCustomizationScrollItemBuyButton _buyButton;
    [SerializeField]
    private CharacterCustomizationScrollItemEquipButton _equipButton;
    [SerializeField]
    private CharacterCustomizationScrollItemUnequipButton _unequipButton;
    private CharacterCustomizationItemConfig _myConfig;
    private CharacterCustomizationEquippedItem _equippedItem;
    /// <summary>
    /// Localization key for the name shown on an empty card.
    /// </summary>
    private readonly string _emptyItemLocalizableName = "Customization.EmptyItem.Name";

    public CharacterCustomizationItemConfig Config
    {
        get
        {
            return this._myConfig;
        }
    }

    public void Init(CharacterCustomizationItemConfig config)
    {
        this._myConfig = config;
        this._myConfig.OnChanged += OnConfigChanged;
        this._nameVisualizer.text = _myConfig.LocalizedName;
        _equipButton.Init(config);
        _unequipButton.Init(config);
        _equippedItem = GameSettings.GetEquippedItem(_myConfig.Character, _myConfig.Category);
        _equippedItem.OnEquippedItemChanged += OnEquippedItemChanged;
        // If the item is bought, buy is hidden and exactly one of equip or unequip is shown,
        // depending on whether the saved equipped name matches. If not, only buy is shown.
        if (this._myConfig.IsBought)
        {
            bool isEquipped = _myConfig.Name == _equippedItem.EquippedItemName;
            Debug.Log(isEquipped);
            // Each SetActive call is guarded by a state check, so an object already in the right
            // state is left untouched.
            if (this._buyButton.gameObject.activeSelf)
                this._buyButton.gameObject.SetActive(false);
            if (this._equipButton.gameObject.activeSelf != !isEquipped)
                this._equipButton.gameObject.SetActive(!isEquipped);
            if (this._unequipButton.gameObject.activeSelf != isEquipped)
                this._unequipButton.gameObject.SetActive(isEquipped);
        }
        else
        {
            _buyButton.Init(this._myConfig);
            if (!this._buyButton.gameObject.activeSelf)
                this._buyButton.gameObject.SetActive(true);
            if (this._equipButton.gameObject.activeSelf)
                this._equipButton.gameObject.SetActive(false);
            if (this._unequipButton.gameObject.activeSelf)
                this._unequipButton.gameObject.SetActive(false);
        }
        // This call re-derives the buttons from the config's IsEquipped, so that value decides
        // over the name comparison above.
        this.OnConfigChanged();
        // Switching the card on and then off runs Unity's activation on it once and leaves it
        // hidden for the scroll to show.
        this.gameObject.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// For the empty card: sets the localized empty name and hides buy. Equip and unequip keep
    /// their current state, and no config is bound.
    /// </summary>
    public void InitDefault()
    {
        this._nameVisualizer.text = LanguageManager.Instance.GetTextValue(_emptyItemLocalizableName);
        this._buyButton.gameObject.SetActive(false);
    }

    public void OnConfigChanged()
    {
        if (this._myConfig.IsBought)
        {
            bool isEquipped = _myConfig.IsEquipped;
            if (this._buyButton.gameObject.activeSelf)
                this._buyButton.gameObject.SetActive(false);
            if (this._equipButton.gameObject.activeSelf != !isEquipped)
                this._equipButton.gameObject.SetActive(!isEquipped);
            if (this._unequipButton.gameObject.activeSelf != isEquipped)
                this._unequipButton.gameObject.SetActive(isEquipped);
        }
        else
        {
            if (!this._buyButton.gameObject.activeSelf)
                this._buyButton.gameObject.SetActive(true);
            if (this._equipButton.gameObject.activeSelf)
                this._equipButton.gameObject.SetActive(false);
            if (this._unequipButton.gameObject.activeSelf)
                this._unequipButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignores changes for any other character or category.
    /// </summary>
    void OnEquippedItemChanged(CharacterCustomizationEquippedItem equippedItem)
    {
        if (equippedItem.Character == this._myConfig.Character && equippedItem.Category == this._myConfig.Category)
            this.OnConfigChanged();
    }

    private void OnDestroy()
    {
        // These guards cover cards that never had a config bound, such as ones set up through
        // InitDefault.
        if (this._myConfig != null)
            this._myConfig.OnChanged -= OnConfigChanged;
        if (this._equippedItem != null)
            this._equippedItem.OnEquippedItemChanged -= OnEquippedItemChanged;
    }
}
