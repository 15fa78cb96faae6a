/*
 * Serialized description of one customization item for one character and category: its prefab
 * resource paths, icon, names and price. Purchase state is kept in player prefs through a lazily
 * created SerializedPrefsBool. Equip state is read from GameSettings by comparing the equipped
 * item's name with this item's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class CharacterCustomizationItemConfig
{
    public Action OnChanged;

    [SerializeField] private RunnerCharacterID _character;
    [SerializeField] private CharacterCustomizationCategoryType _categoryType;
    [SerializeField, GameObjectPath] private List<string> _prefabs;

    [SerializeField] private string _iconName;
    [SerializeField] private string _name;
    [SerializeField] private string _localizableName;
    [SerializeField] private int _price;

    private SerializedPrefsBool _isBought;

    public RunnerCharacterID Character { get { return _character; } }
    public CharacterCustomizationCategoryType Category { get { return _categoryType; } }

    /// <summary>
    /// Loads and instantiates each prefab path and returns the ICharacterCustomizationItem
    /// component of each new instance. GetPrefabs below only loads, without instantiating.
    /// </summary>
    private List<ICharacterCustomizationItem> GetItems()
    {
        return _prefabs.Select(loadPath => UnityEngine.Object.Instantiate(Resources.Load<GameObject>(loadPath)).GetComponent<ICharacterCustomizationItem>()).ToList();
    }

    public List<GameObject> GetPrefabs()
    {
        return _prefabs.Select(Resources.Load<GameObject>).ToList();
    }

    public string IconName { get { return _iconName; } }
    public string Name { get { return _name; } }
    public string LocalizedName { get { return SmartLocalization.LanguageManager.Instance.GetTextValue(_localizableName); } }

    public int Price { get { return _price; } }

    /// <summary>
    /// The prefs key is built from character, category and name and then passed through
    /// EncryptToBase64. Changing any of those three serialized fields therefore points the item at
    /// a different stored value.
    /// </summary>
    public bool IsBought
    {
        get
        {
            if (_isBought == null)
            {
                _isBought = new SerializedPrefsBool(string.Format("{0}.{1}.{2}", _character.ToString(), _categoryType.ToString(), _name).EncryptToBase64(), false);
            }
            return _isBought.Value;
        }
        set
        {
            if (_isBought == null)
            {
                _isBought = new SerializedPrefsBool(string.Format("{0}.{1}.{2}", _character.ToString(), _categoryType.ToString(), _name).EncryptToBase64(), false);
            }
            // Only true is written, so setting false leaves a stored purchase unchanged. OnChanged
            // fires on every true assignment, even when the item was already bought.
            if (value)
            {
                _isBought.Value = value;
                if (OnChanged != null) OnChanged();
            }
        }
    }

    public bool IsEquipped
    {
        get
        {
            return GameSettings.GetEquippedItem(_character, _categoryType).EquippedItemName == _name;
        }
    }

}
