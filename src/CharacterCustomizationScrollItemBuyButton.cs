/*
 * Buy button on a customization card. It pays the item's bolt price from the wallet, marks the
 * item bought and equips it at once. When the wallet refuses, it shows the not-enough-money popup
 * with the price and a callback that repeats the same purchase attempt.
 */
using Zenject;
using UnityEngine;
using TMPro;

public class CharacterCustomizationScrollItemBuyButton : AbstractButton
{
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private Wallet _wallet;
    [SerializeField]
    private TextMeshPro _priceVisualizer;
    private CharacterCustomizationItemConfig _itemConfig;

    public void Init(CharacterCustomizationItemConfig config)
    {
        this._itemConfig = config;
        this._priceVisualizer.text = _itemConfig.Price.ToString();
    }

    protected override void ButtonAction()
    {
        // A false result leaves the item unbought and falls through to the popup.
        if (_wallet.BuyForBolts(_itemConfig.Price))
        {
            _itemConfig.IsBought = true;
            GameSettings.GetEquippedItem(_itemConfig.Character, _itemConfig.Category).Equip(_itemConfig);
        }
        else
        {
            _popupManager.ShowPopup(PopupId.NotEnouthMoney, null, _itemConfig.Price, new System.Action(() => 
            {
                if (_wallet.BuyForBolts(_itemConfig.Price))
                {
                    _itemConfig.IsBought = true;
                    GameSettings.GetEquippedItem(_itemConfig.Character, _itemConfig.Category).Equip(_itemConfig);
                }
            }));
        }
    }
}
