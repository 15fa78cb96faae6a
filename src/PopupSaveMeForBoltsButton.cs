/*
 * Cost button for reviving: it shows the revive cost and forwards clicks to the popup.
 */
using TMPro;
using UnityEngine;

public class PopupSaveMeForBoltsButton : AbstractButton
{
    [SerializeField]
    private PopupSaveMe _popupSaveMe;
    [SerializeField]
    private TextMeshPro _playerReviveCostVisualizer;

    protected override void ButtonAction()
    {
        // Both the enabled and disabled variants land here, so a click without enough bolts
        // reaches the shortage path.
        _popupSaveMe.SavePlayerForBolts();
    }

    public void SetCost(int playerReviveCost)
    {
        _playerReviveCostVisualizer.text = playerReviveCost.ToString();
    }
}
