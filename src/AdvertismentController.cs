using UnityEngine;
using System;
using Advertisment;
using Advertisment.Additional;

public class AdvertismentController : SingletonMonoBehaviour<AdvertismentController>, IAdBehavior
{
    public event Action OnAdvertismentInit;

    #region Events
    public event Action<AdType> OnLoaded;
    public event Action<AdType> OnFailedLoad;
    public event Action<AdType> OnClosed;
    public event Action<AdType> OnFinished;
    public event Action<AdType> OnShowed;
    public event Action<AdType> OnClicked;
    public event OnRewardRecievedDelegate OnRewardRecieved;
    #endregion

    private IAdBehavior _adBehavior;
    private AdvertismentSoundSwitcher _soundSwitcher;

    public static bool IsInitialized { get; private set; }

    SerializedPrefsBool _adsDisabledPrefs;
    SerializedPrefsBool AdsDisabledPrefs
    {
        get
        {
            if (_adsDisabledPrefs == null)
            {
                _adsDisabledPrefs = new SerializedPrefsBool("IS_ADS_DISABLED".EncryptToBase64(), false);
            }
            return _adsDisabledPrefs;
        }
    }
    public bool AdsDisabled
    {
        get
        {
            return AdsDisabledPrefs.Value;
        }
        set
        {
            AdsDisabledPrefs.Value = value;
        }
    }

    private void OnReleaseResource()
    {
        UnsubscribeEvents();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        UnityThreadHelper.EnsureHelper();
        _soundSwitcher = new AdvertismentSoundSwitcher();
        CheckInternetConnectionYield();
    }

    void CheckInternetConnectionYield()
    {
        InternetConnection.CheckConnection(delegate
        {
            InitAds();
        }, delegate
        {
            Invoke("CheckInternetConnectionYield", 5f);
        }, InternetConnection.LostInternetMessage.none);
    }

    void InitAds()
    {
        bool testingAds = false;
#if UNITY_EDITOR
        testingAds = true;
#endif

        bool consent = false;
        SetBehavior(new AppodealAdBehavior(testingAds, consent));

        IsInitialized = true;
        if (OnAdvertismentInit != null)
            OnAdvertismentInit();
    }

    #region Behavior
    public void SetBehavior(IAdBehavior newBehavior)
    {
        if (newBehavior == null)
        {
            Debug.LogError("ADCONTROLLER: Can't set null behavior!");
            return;
        }
        UnsubscribeEvents();
        _adBehavior = newBehavior;
        SubscribeEvents();
    }
    #endregion

    #region Events
    void SubscribeEvents()
    {
        if (_adBehavior == null)
            return;
        _adBehavior.OnClicked += OnClickedhandler;
        _adBehavior.OnClosed += OnClosedHandler;
        _adBehavior.OnFailedLoad += OnFailedLoadHandler;
        _adBehavior.OnFinished += OnFinishedHandler;
        _adBehavior.OnLoaded += OnLoadedHandler;
        _adBehavior.OnRewardRecieved += OnRewardRecievedHandler;
        _adBehavior.OnShowed += OnShowedHandler;
    }

    void UnsubscribeEvents()
    {
        if (_adBehavior == null)
            return;
        _adBehavior.OnClicked -= OnClickedhandler;
        _adBehavior.OnClosed -= OnClosedHandler;
        _adBehavior.OnFailedLoad -= OnFailedLoadHandler;
        _adBehavior.OnFinished -= OnFinishedHandler;
        _adBehavior.OnLoaded -= OnLoadedHandler;
        _adBehavior.OnRewardRecieved -= OnRewardRecievedHandler;
        _adBehavior.OnShowed -= OnShowedHandler;
    }
    #endregion

    #region Advertisment
    bool CheckAdBehavior()
    {
        if (_adBehavior == null)
        {
            Debug.LogError("ADCONTROLLER::can't hide Ad! behavior not initialized");
            return false;
        }
        return true;
    }
    public bool IsAvailable(AdType adType)
    {
        if (adType == AdType.Banner_top || adType == AdType.MoreGames)
            return true;
        if (CheckAdBehavior())
        {
            return _adBehavior.IsAvailable(adType);
        }
        return false;
    }
    public bool Show(AdType adType)
    {
        if(AdsDisabled)
        {
            return false;
        }
        if (!CheckAdBehavior())
            return false;
        if (!IsAvailable(adType))
            return false;
        return _adBehavior.Show(adType);
    }
    public bool Show(AdType adType, string tag)
    {
        if (adType != AdType.Rewarded)
        {
            return false;
        }

        if (adType != AdType.Rewarded && adType != AdType.Interstitial)
            return false;
        if (!CheckAdBehavior())
            return false;
        if (!IsAvailable(adType))
            return false;
        return _adBehavior.Show(adType, tag);
    }
    public void Hide(AdType adType)
    {
        if (!CheckAdBehavior())
            return;
        _adBehavior.Hide(adType);
    }
    void OnLoadedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On loaded: {0}", adType.ToString()));
            if (OnLoaded != null)
                OnLoaded(adType);
        });
    }
    void OnFailedLoadHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On failed load: {0}", adType.ToString()));
            if (OnFailedLoad != null)
                OnFailedLoad(adType);
        });
    }
    void OnClosedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On closed: {0}", adType.ToString()));
            if (OnClosed != null)
                OnClosed(adType);
        });
    }
    void OnFinishedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On finished: {0}", adType.ToString()));
            if (OnFinished != null)
                OnFinished(adType);
        });
    }
    void OnShowedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On showed: {0}", adType.ToString()));
            if (OnShowed != null)
                OnShowed(adType);
        });
    }
    void OnClickedhandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On click: {0}", adType.ToString()));
            if (OnClicked != null)
                OnClicked(adType);
        });
    }
    void OnRewardRecievedHandler(int amount, string tag)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On reward: {0}", tag));
            if (OnRewardRecieved != null)
                OnRewardRecieved(amount, tag);
        });
    }
    #endregion

    static public void DebugMessage(string msg)
    {
    }
}
