/*
 * Shows how many customization items, across all characters, are still unbought and affordable
 * with the wallet's bolts, and hides itself when there are none.
 */
using TMPro;
using UnityEngine;
using Zenject;

public class ChooseCharacterAvailableCustomizationItems : MonoBehaviour
{
    [SerializeField] private TextMeshPro _itemsCountAvailable;

    [Inject] private Wallet _wallet;

    /// <summary>
    /// For example, with 150 bolts and unbought prices of 100 and 200, the count is 1. The Awake
    /// subscription stays active while the object is hidden, so a bolts change can show it again.
    /// </summary>
    private void Recount()
    {
        int itemsUnBought = CharacterCustomizationItemConfigHolder.Load().Configs
            .FindAll(obj => !obj.IsBought)
            .FindAll(obj => obj.Price <= _wallet.Bolts)
            .Count;
        if (gameObject.activeSelf != itemsUnBought > 0)
        {
            gameObject.SetActive(itemsUnBought > 0);
        }
        _itemsCountAvailable.text = itemsUnBought.ToString();

    }

    private void Awake()
    {
        _wallet.OnBoltsChanged += Recount;
        Recount();
    }

    void OnDestroy()
    {
        _wallet.OnBoltsChanged -= Recount;
    }
}
