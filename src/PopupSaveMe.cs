/*
 * Runs the timed revive offer after the runner fails. A linear countdown fills a progress bar and
 * leads to the lose popup when it completes. A rewarded ad or paying bolts revives the player
 * instead. While a rewarded or non-skippable ad is on screen the countdown pauses, and it resumes
 * when the ad closes. The revive cost grows with the injected revive count, and it decides which
 * of two cost buttons is visible.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;
using Games.Runner;

public class PopupSaveMe : PopupScreenWindow
{
    [Inject]
    private RunnerBaseGameController _gameController;
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private Wallet _wallet;
    [Inject]
    private IRunnerCharacterController _runnerCharacter;

    [SerializeField]
    private tk2dUIProgressBar _progressBar;

    [SerializeField]
    private PopupSaveMeForBoltsButton _reviveForBoltsButton;
    [SerializeField]
    private PopupSaveMeForBoltsButton _reviveForBoltsButtonDisabled;

    [Space(10)]
    [Header("Current popup settings")]
    [SerializeField]
    private float _saveTime = 5f;

    private Tweener countdownTweener = null;

    private int _playerReviveCount;
    private int _playerReviveCost;

    [Inject]
    private void SetReviveCount(int playerReviveCoint)
    {
        _playerReviveCount = playerReviveCoint;

        // Each earlier revive adds 100 to a base of 50: count 0 costs 50 and count 2 costs 250.
        // Count 60 gives 6050, which the clamp cuts to 5000.
        _playerReviveCost = 50 + 100 * _playerReviveCount;
        _playerReviveCost = Mathf.Clamp(_playerReviveCost, 0, 5000);

        _reviveForBoltsButton.SetCost(_playerReviveCost);
        _reviveForBoltsButtonDisabled.SetCost(_playerReviveCost);

        // Exactly one variant stays visible: the active button when the wallet covers the cost,
        // the disabled one otherwise. SetActive is only called when the state actually changes.
        if (_reviveForBoltsButton.gameObject.activeSelf != _wallet.Bolts >= _playerReviveCost)
        {
            _reviveForBoltsButton.gameObject.SetActive(_wallet.Bolts >= _playerReviveCost);
        }
        if (_reviveForBoltsButtonDisabled.gameObject.activeSelf != _wallet.Bolts < _playerReviveCost)
        {
            _reviveForBoltsButtonDisabled.gameObject.SetActive(_wallet.Bolts < _playerReviveCost);
        }
    }

    private void OnEnable()
    {
        AdvertismentController.Instance.OnShowed += OnShowAds;
        AdvertismentController.Instance.OnClosed += OnCloseAds;
        AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
    }

    private void OnDisable()
    {
        AdvertismentController.Instance.OnShowed -= OnShowAds;
        AdvertismentController.Instance.OnClosed -= OnCloseAds;
        AdvertismentController.Instance.OnRewardRecieved -= OnRewardRecieved;
    }

    public void OnShowAds(Advertisment.AdType adType)
    {
        // Only these two ad types hold the countdown, so the player doesn't lose time while
        // watching.
        if (adType == Advertisment.AdType.Rewarded || adType == Advertisment.AdType.Nonskipable)
        {
            countdownTweener.Pause();
        }
    }

    private void OnCloseAds(Advertisment.AdType adType)
    {
        if (adType == Advertisment.AdType.Rewarded || adType == Advertisment.AdType.Nonskipable)
        {
            if (countdownTweener != null)
            {
                countdownTweener.Play();

            }
        }
    }

    private void OnRewardRecieved(int anount, string rewardTag)
    {
        // Case-insensitive match; any other reward tag is ignored here.
        if (rewardTag.ToLower() == "Gameplay.RevivePlayer".ToLower())
        {
            SavePlayer();
        }
    }

    protected override void OnShow(System.Action callback)
    {
        base.OnShow(callback);

        // The value runs from 0 to _saveTime over _saveTime seconds, so the bar goes from 0 to 1.
        // With 5 s, after 2 s it shows 0.4. It updates in LateUpdate, and on completion it calls
        // Lose.
        countdownTweener = DOTween.To(() => 0f, (float newValue) =>
        {
            _progressBar.Value = newValue / _saveTime;
        }, _saveTime, _saveTime).SetUpdate(UpdateType.Late).SetEase(Ease.Linear).OnComplete(Lose);
    }

    protected override void OnHide(System.Action callback)
    {
        // Hiding while the countdown still runs counts as giving up. Kill(false) skips OnComplete,
        // so Lose is not called twice, and the lose popup follows once the hide ends.
        if (countdownTweener != null && countdownTweener.IsPlaying())
        {
            countdownTweener.Kill(false);

            base.OnHide(() =>
            {
                if (callback != null)
                    callback();

                // The lose popup gets this run's collected bolts and win conditions, which
                // PopupLose receives through injection.
                _popupManager.ShowPopup(PopupId.Lose, null, _gameController.CollectedBoltsCountInSession, _gameController.LevelWinConditions);
            });
        }
        else
        {
            base.OnHide(callback);
        }
    }
    
    private void Lose()
    {
        Debug.Log("<color=red>Lose</color>");

        _popupManager.ClosePopup(() =>
        {
            _popupManager.ShowPopup(PopupId.Lose, null, _gameController.CollectedBoltsCountInSession, _gameController.LevelWinConditions);
        });
    }

    private void SavePlayer()
    {
        // Killing without completing stops Lose from firing, and OnHide, if reached, then takes
        // the plain branch.
        if (countdownTweener != null)
        {
            countdownTweener.Kill(false);
        }

        _popupManager.ClosePopup(() =>
        {
            _gameController.ContinueGame();
        });
    }

    public void SavePlayerForBolts()
    {
        // The revive goes ahead only if the purchase succeeds.
        if(_wallet.BuyForBolts(_playerReviveCost))
        {
            if (countdownTweener != null)
            {
                countdownTweener.Kill(false);
            }

            _popupManager.ClosePopup(_gameController.ContinueGame);
        }
        else
        {
            // The countdown is held while the shortage popup is open, so time doesn't run out
            // behind it.
            countdownTweener.Pause();

            // The success callback buys again, because the shortage popup only reports that the
            // wallet now covers the cost; the game continues only if that purchase succeeds.
            _popupManager.ShowPopup(PopupId.NotEnouthMoney, null, _playerReviveCost, (System.Action)(() => 
            {
                if(_wallet.BuyForBolts(_playerReviveCost))
                {
                    _gameController.ContinueGame();
                }
            }));
        }
    }
}
