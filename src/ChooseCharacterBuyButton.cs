/*
 * Buy button for a locked character: shows the character's price and hands the purchase to the
 * injected choose-character controller.
 */
using TMPro;
using UnityEngine;
using Zenject;

public class ChooseCharacterBuyButton : AbstractButton
{
    [Inject] private ChooseCharacterController _controller;
    [SerializeField] private TextMeshPro _priceVisualizer;

    public void Init(CharacterConfig characterConfig)
    {
        SetPrice(characterConfig.Price);
    }

    private void SetPrice(int price)
    {
        _priceVisualizer.text = price.ToString();
    }

    protected override void ButtonAction()
    {
        _controller.BuyCharacter();
    }
}
