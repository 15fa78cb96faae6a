/*
 * Runs the lose popup. Zenject supplies the bolts collected this run and the level's win
 * conditions, which fill in the text. Showing it swaps background music for a fail sound, and
 * hiding it loads the character-choice level. A rewarded ad tagged for double profit adds the
 * collected bolts to the wallet again and animates the shown count up.
 */
using System;
using System.Linq;
using DG.DemiLib;
using Games;
using UnityEngine;
using TMPro;
using Zenject;
using System.Collections.Generic;
using DG.Tweening;

public class PopupLose : PopupScreenWindow
{
    [Inject]
    private LevelChanger _levelChanger;
    [Inject]
    private Wallet _wallet;

    [SerializeField]
    private AdShowRewardedVideo _rewardedButton;

    [SerializeField]
    private TextMeshPro _winTargetDescription;

    [SerializeField]
    private Transform _screwCountPanel;
    [SerializeField]
    private TextMeshPro _collectedScrewCountVisualizer;
    private int _collectedScrewCount;

    [Inject]
    private void SetCollectedInGameplayBolts(int collectedInGameplayBolts)
    {
        // With nothing collected there is nothing to double, so the rewarded offer is switched
        // off.
        if(collectedInGameplayBolts == 0)
        {
            _rewardedButton.DisableButton();
        }

        _collectedScrewCount = collectedInGameplayBolts;
        _collectedScrewCountVisualizer.text = string.Format("+ {0}", _collectedScrewCount.ToString());
    }

    [Inject]
    private void Init(List<WinCondition> winConditions)
    {
        // Only the first condition is described; First throws on an empty list.
        WinCondition winCondition = winConditions.First();
        _winTargetDescription.text = winCondition.Description;
    }

    protected override void OnShow(System.Action callback)
    {
        base.OnShow(callback);
        SoundManager.StopSound(SoundKeyType.tag, "bgmusic", 0.1f);
        SoundManager.PlaySound("endgameFail");
    }

    protected override void OnHide(System.Action callback)
    {
        // Hiding starts loading the ChooseCharacter level through the injected LevelChanger.
        _levelChanger.StartLoadLevel(LevelId.ChooseCharacter);
    }

    private void OnEnable()
    {
        // The subscription is paired with OnDisable so a disabled popup stops reacting to rewards.
        AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
    }

    private void OnDisable()
    {
        AdvertismentController.Instance.OnRewardRecieved -= OnRewardRecieved;
    }

    private void OnRewardRecieved(int anount, string rewardTag)
    {
        // Comparing lowercase forms makes the tag match case-insensitive.
        if (rewardTag.ToLower() == "Gameplay.DoubleProfit".ToLower())
        {
            _rewardedButton.DisableButton();
            // Adding the collected count once more doubles it: 30 collected gives the wallet
            // another 30.
            _wallet.AddBolts(_collectedScrewCount);

            // The label counts from the collected value to double it over 1 s, for example "+ 30"
            // to "+ 60".
            DOTween.To(() => _collectedScrewCount, (pNewValue) =>
            {
                _collectedScrewCountVisualizer.text = string.Format("+ {0}", pNewValue.ToString());
            }, _collectedScrewCount * 2, 1f).OnStart(() =>
            {
                // Four 0.25 s yoyo loops pulse the panel up and back twice over the same second
                // and end at its starting scale.
                _screwCountPanel.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetLoops(4, LoopType.Yoyo);
            });
        }
    }
}
