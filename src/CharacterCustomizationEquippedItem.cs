/*
 * Holds one character's chosen item for one customization category. It keeps two values: a saved
 * choice in a prefs string, whose key is built from the character and category and
 * Base64-encrypted like its value, and an unsaved preview choice that overrides it. Equip, Unequip
 * and their preview forms change one of the two and raise OnEquippedItemChanged. The unequip forms
 * raise it only when the value actually changes.
 */
using System;

public class CharacterCustomizationEquippedItem
{
    /// <summary>
    /// Sentinel name meaning nothing is equipped; it is stored and compared like any other item
    /// name.
    /// </summary>
    public const string NoneItem = "None";
    private RunnerCharacterID _character;
    private CharacterCustomizationCategoryType _category;
    private string _previewItemName;
    private SerializedPrefsString _savedEquippedItemName;
    public Action<CharacterCustomizationEquippedItem> OnEquippedItemChanged;

    public CharacterCustomizationEquippedItem(RunnerCharacterID character, CharacterCustomizationCategoryType category, string defaultEquippedItemName = NoneItem)
    {
        this._character = character;
        this._category = category;
        // For category Head the key is the encrypted form of "<character>.Head", and the default
        // name is encrypted the same way.
        this._savedEquippedItemName = new SerializedPrefsString(string.Format("{0}.{1}", this._character.ToString(), this._category.ToString()).EncryptToBase64(), defaultEquippedItemName.EncryptToBase64());
    }

    public RunnerCharacterID Character 
    {
        get 
        {
            return this._character;
        }
    }
    public CharacterCustomizationCategoryType Category 
    {
        get 
        {
            return this._category;
        }
    }
    public string PreviewItemName
    {
        get
        {
            // A null or empty preview falls back to the saved name. After UnequipPreview the
            // preview is "None", which is non-empty, so this returns "None" and not the saved
            // item.
            return string.IsNullOrEmpty(this._previewItemName) ? this._savedEquippedItemName.Value.DecryptFromBase64ToString() : this._previewItemName;
        }
        private set
        {
            this._previewItemName = value;
        }
    }
    public string EquippedItemName
    {
        get
        {
            return this._savedEquippedItemName.Value.DecryptFromBase64ToString();
        }
        private set
        {
            // Stored encrypted; the getter decrypts it back, so callers always see plain names.
            this._savedEquippedItemName.Value = value.EncryptToBase64();
        }
    }

    public void UnequipPreview()
    {
        if (this.PreviewItemName != NoneItem)
        {
            this.PreviewItemName = NoneItem;
            if (this.OnEquippedItemChanged != null)
                this.OnEquippedItemChanged(this);
        }
    }

    public void Unequip()
    {
        if (this.EquippedItemName != NoneItem)
        {
            this.EquippedItemName = NoneItem;
            if (this.OnEquippedItemChanged != null)
                this.OnEquippedItemChanged(this);
        }
    }

    public void EquipForPreview(CharacterCustomizationItemConfig newItem)
    {
        UnityEngine.Debug.Log(newItem.Name + " equipped for preview");
        this.PreviewItemName = newItem.Name;
        if (this.OnEquippedItemChanged != null)
            this.OnEquippedItemChanged(this);
    }

    public void Equip(CharacterCustomizationItemConfig newItem)
    {
        UnityEngine.Debug.Log(newItem.Name + " equipped");
        this.EquippedItemName = newItem.Name;
        if (this.OnEquippedItemChanged != null)
            this.OnEquippedItemChanged(this);
    }
}
