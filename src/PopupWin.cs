/*
 * Shows the level-won popup. Injection supplies the bolts collected during play and the win
 * conditions, the first condition's description is displayed, and the win sound replaces the
 * background music. A rewarded-video reward tagged Gameplay.DoubleProfit adds the collected bolts
 * to the wallet and counts the label up to double. On hide, the popup may chain to a push or vote
 * request popup whose close action loads on, unless the next-level button already did; otherwise
 * it loads on directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Games;
using Zenject;
using System.Linq;

public class PopupWin : PopupScreenWindow
{
    [Inject]
    private LevelChanger _levelChanger;

    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private Wallet _wallet;

    [Inject]
    private PushRequestPopupRequestChecker _pushRequestChecker;

    [Inject]
    private VotePopupRequestChecker _voteRequestChecker;

    [SerializeField]
    private AdShowRewardedVideo _rewardedButton;

    [SerializeField]
    private TMPro.TextMeshPro _winTargetDescription;

    [SerializeField]
    private Transform _screwCountPanel;

    [SerializeField]
    private TMPro.TextMeshPro _collectedScrewCountVisualizer;

    private int _collectedScrewCount;

    

    private bool popupClosedForVoteOrPushRequest;
    /// <summary>
    /// Write-only. PopupWinNextLevelButton sets it so that OnHide only hides without asking for
    /// another request.
    /// </summary>
    public bool PopupClosedForVoteOrPushRequest
    {
        set
        {
            popupClosedForVoteOrPushRequest = value;
        }
    }

    [Inject]
    void SetCollectedInGameplayBolts(int collectedInGameplayBolts)
    {
        // With nothing collected there is nothing to double, so the reward button is disabled.
        if(collectedInGameplayBolts == 0)
        {
            _rewardedButton.DisableButton();
        }

        _collectedScrewCount = collectedInGameplayBolts;
        _collectedScrewCountVisualizer.text = string.Format("+ {0}", _collectedScrewCount.ToString());
    }

    [Inject]
    void Init(List<WinCondition> winConditions)
    {
        // Only the first condition is shown, and First throws if the list is empty.
        var config = winConditions.First();
        _winTargetDescription.text = config.Description;
    }

    protected override void OnShow(Action callback)
    {
        base.OnShow(callback);
        SoundManager.StopSound(SoundKeyType.tag, "bgmusic", 0.1f);
        SoundManager.PlaySound("endgameWin", string.Empty, null, false, false);
    }

    void OnEnable()
    {
        // The subscription lives while the popup is enabled, so AdvertismentController.Instance
        // must exist both on enable and on disable.
        AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
    }

    void OnDisable()
    {
        AdvertismentController.Instance.OnRewardRecieved -= OnRewardRecieved;
    }

    void OnRewardRecieved(int anount, string rewardTag)
    {
        // Both sides are lowercased, so the tag comparison ignores case.
        if(rewardTag.ToLower() == "Gameplay.DoubleProfit".ToLower())
        {
            _rewardedButton.DisableButton();
            // The wallet receives the collected amount. The label then counts over one second from
            // that amount to its double, for example from 7 to 14.
            _wallet.AddBolts(_collectedScrewCount);

            DOTween.To(() => _collectedScrewCount, (pNewValue) =>
            {
                _collectedScrewCountVisualizer.text = string.Format("+ {0}", pNewValue.ToString());
            }, _collectedScrewCount * 2, 1f).OnStart(()=> {
                // Four yoyo loops of 0.25 seconds each pulse the panel up to 1.2 times its size
                // and back, twice.
                _screwCountPanel.transform.DOScale(Vector3.one * 1.2f, 0.25f).SetLoops(4, LoopType.Yoyo);
            });
            
        }
    }

    protected override void OnHide(Action callback)
    {
        // When the flag is already set, the popup just hides. This stops a second request popup
        // from appearing and leaves loading to the request popup's close action.
        if (popupClosedForVoteOrPushRequest)
        {
            base.OnHide(callback);
            return;
        }
        else if (_pushRequestChecker.RequestAvailable)
        {
            GameSettings.LastShowPushRequestPopupLevel = GameSettings.CurrentLevel;
            popupClosedForVoteOrPushRequest = true;
            // The request popup appears only after this popup has finished hiding, and
            // LoadNextLevel is its close action.
            base.OnHide(() =>
            {
                if (callback != null)
                {
                    callback();
                }
                _popupManager.ShowPopup(PopupId.Push, null, new Action(LoadNextLevel));
            });
        }
        else if (_voteRequestChecker.RequestAvailable)
        {
            GameSettings.LastShowVotePopupLevel = GameSettings.CurrentLevel;
            popupClosedForVoteOrPushRequest = true;
            base.OnHide(() =>
            {
                if (callback != null)
                {
                    callback();
                }

                _popupManager.ShowPopup(PopupId.Vote, null, new Action(LoadNextLevel));
            });
        }
        else
        {
            LoadNextLevel();
        }
    }

    
    

    void LoadNextLevel()
    {
        Debug.Log("load next level");
        var currentLevelConfig = LevelsDictionary.Load().Levels.Find((config) => config.LevelNumber == GameSettings.CurrentLevel - 1);
        // Example: with LevelsCountToOneItem set to 4 and CurrentLevel at 9, (9 - 1) % 4 = 0, so
        // the last fixed item config is flagged JustFixed.
        var isNeedItemActionLevel = (GameSettings.CurrentLevel - 1) % GameSettings.LevelsCountToOneItem == 0;
        if(isNeedItemActionLevel)
        {
            var config = LevelsDictionary.Load().FixingItemsConfigs.Last(obj => obj.Fixed);
            config.JustFixed = true;
        }
        
        if(currentLevelConfig.HasFinishCutScene)
        {
            RoomRunnerGameController.RoomRunnerForCutScene = true;
            RoomRunnerGameController.CutSceneForPlaying = currentLevelConfig.FinishCutScene;
            RoomRunnerGameController.NextLevel = LevelId.ChooseCharacter;
            _levelChanger.StartLoadLevel(LevelId.Room_Runner, true, null);
        }
        else
        {
            // Unlike the button's version, a finished level without a cutscene always returns to
            // ChooseCharacter.
            _levelChanger.StartLoadLevel(LevelId.ChooseCharacter, true, null);
        }
    }
}
