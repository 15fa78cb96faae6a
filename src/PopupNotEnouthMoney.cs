/*
 * Tells the player how many bolts they still lack for a purchase and waits while the wallet
 * changes. Zenject injects the cost, a success callback and an optional failure callback. Each
 * bolts change either refreshes the shortfall or, once the wallet covers the cost, clears the
 * popup stack and closes with the success callback. Closing any other way runs the failure
 * callback after the hide.
 */
using UnityEngine;
using TMPro;
using Zenject;
using SmartLocalization;

public class PopupNotEnouthMoney : PopupScreenWindow
{
    [Inject]
    private Wallet _wallet;
    [Inject]
    private PopupManager _popupManager;

    [SerializeField]
    private TextMeshPro _notEnouthBoltsCounVisualizer;
    [SerializeField]
    private string _notEnouthBoltsLocalizationKey;

    private int _cost;
    private System.Action _onSuccess;
    private System.Action _onFailed;

    [Inject]
    private void SetCallbacks(int cost, System.Action onSuccess, [InjectOptional] System.Action onFailed = null)
    {
        _cost = cost;
        _onSuccess = onSuccess;
        _onFailed = onFailed;
    }

    private void Init()
    {
        // The shortfall fills the localized format, for example cost 250 with 100 bolts gives 150.
        _notEnouthBoltsCounVisualizer.text = string.Format(LanguageManager.Instance.GetTextValue(_notEnouthBoltsLocalizationKey), (_cost - _wallet.Bolts).ToString());
    }

    private void OnBoltsChanged()
    {
        if(_wallet.Bolts >= _cost)
        {
            _popupManager.RemoveAllFromStack();
            // Clearing the failure callback keeps OnHide from reporting failure on this successful
            // close.
            _onFailed = null;
            _popupManager.ClosePopup(_onSuccess);
        }
        else
        {
            Init();
        }
    }

    protected override void OnShow(System.Action callback)
    {
        // The text is filled before the base show, so it is correct when the popup appears.
        Init();
        base.OnShow(callback);
    }

    protected override void OnHide(System.Action callback)
    {
        base.OnHide(() =>
        {
            if (callback != null)
                callback();

            // Runs after the caller's callback, once the hide has finished.
            if (_onFailed != null)
                _onFailed();
        });
    }

    private void OnEnable()
    {
        _wallet.OnBoltsChanged += OnBoltsChanged;
    }

    private void OnDisable()
    {
        _wallet.OnBoltsChanged -= OnBoltsChanged;
    }
}
