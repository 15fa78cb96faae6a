/*
 * Schedules local reminder notifications for the coming weeks whenever the app is paused and
 * cancels them all when it resumes. The singleton wraps an IPushService, created once in Awake
 * through Create, and forwards CreateLocalPush and CancelAllLocalNotifications to it, doing
 * nothing while none exists. Notification texts come from LanguageManager, with each body picked
 * from two localization keys per day. It also decides whether to show the push popup and remembers
 * in prefs that it did.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using PushNotifications;
using Zenject;

public class PushController : SingletonMonoBehaviour<PushController>, IPushService
{
    [Inject]
    private readonly PopupManager _popupManager;

    private const string PushAvailablePrefsName = "PUSH_IS_AVAILABLE";

    private const string IsPopupShowPrefsName = "IS_PUSH_POPUP_SHOW";

    private IPushService _behavior;

    /// <summary>
    /// Guards Create so only one service is built, however often it is called.
    /// </summary>
    private bool IsInitiated = false;

    private SerializedPrefsBool _pushAvailable;

    private SerializedPrefsBool _isShowed;

    /// <summary>
    /// Always reports true and ignores assignments.
    /// </summary>
    public bool IsAvailibale { get { return true; } set { } }

    /// <summary>
    /// Built lazily on first read, with false as its default.
    /// </summary>
    private SerializedPrefsBool PushAvailable
    {
        get
        {
            if (_pushAvailable == null)
            {
                _pushAvailable = new SerializedPrefsBool(PushAvailablePrefsName, false);
            }

            return _pushAvailable;
        }
    }

    private SerializedPrefsBool IsShowed
    {
        get
        {
            if (_isShowed == null)
            {
                _isShowed = new SerializedPrefsBool(IsPopupShowPrefsName, false);
            }

            return _isShowed;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        Create();
    }

    public void CheckShowPopup()
    {
        // Shows the Push popup at most once across runs, and only while IsAvailibale is false. The
        // flag is stored before the popup opens.
        if (!IsAvailibale && !IsShowed.Value)
        {
            IsShowed.Value = true;
            _popupManager.ShowPopup(PopupId.Push);
        }
    }

    public void Create()
    {
        if (!IsInitiated && IsAvailibale)
        {
            IsInitiated = true;
            _behavior = new AndroidPushService();
            // Clears notifications left over from an earlier pause as soon as the service exists.
            CancelAllLocalNotifications();
        }
    }

    public void CreateLocalPush(string title, string body, DateTime fireTime)
    {
        if (_behavior == null)
            return;

        _behavior.CreateLocalPush(title, body, fireTime);
    }

    public void CancelAllLocalNotifications()
    {
        if (_behavior == null)
            return;

        _behavior.CancelAllLocalNotifications();
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Pausing queues the five reminders. Resuming cancels every pending one, so the next pause
        // schedules them again starting from that moment.
        if (isPaused)
        {
            CreatePushes();
        }
        else
        {
            CancelAllLocalNotifications();
        }
    }

    public void CreatePushes()
    {
        CreateWorkPushes();
    }

    /// <summary>
    /// Sends the same five messages as CreateWorkPushes, but due 10 to 150 seconds from now instead
    /// of days, plus a first one whose body is the fixed text "test".
    /// </summary>
    protected virtual void CreateTestPushes()
    {
        Debug.Log("test push created");

        var title = LanguageManager.Instance.GetTextValue("Common.AppName");

        var body = "test";
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(10));

        body = GetPushBody(new List<string> { "Service.Push.Day01_var1", "Service.Push.Day01_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(30));

        body = GetPushBody(new List<string> { "Service.Push.Day03_var1", "Service.Push.Day03_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(60));

        body = GetPushBody(new List<string> { "Service.Push.Day07_var1", "Service.Push.Day07_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(90));

        body = GetPushBody(new List<string> { "Service.Push.Day14_var1", "Service.Push.Day14_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(120));

        body = GetPushBody(new List<string> { "Service.Push.Day21_var1", "Service.Push.Day21_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddSeconds(150));
    }

    /// <summary>
    /// Reminders fall 1, 3, 7, 14 and 21 days after the pause. For each day, GetRandomItem chooses
    /// between its var1 and var2 keys.
    /// </summary>
    protected virtual void CreateWorkPushes()
    {
        var title = LanguageManager.Instance.GetTextValue("Common.AppName");

        var body = GetPushBody(new List<string> { "Service.Push.Day01_var1", "Service.Push.Day01_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddDays(1));

        body = GetPushBody(new List<string> { "Service.Push.Day03_var1", "Service.Push.Day03_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddDays(3));

        body = GetPushBody(new List<string> { "Service.Push.Day07_var1", "Service.Push.Day07_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddDays(7));

        body = GetPushBody(new List<string> { "Service.Push.Day14_var1", "Service.Push.Day14_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddDays(14));

        body = GetPushBody(new List<string> { "Service.Push.Day21_var1", "Service.Push.Day21_var2" }.GetRandomItem());
        CreateLocalPush(title, body, DateTime.Now.AddDays(21));
    }

    private string GetPushBody(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

}
