/*
 * Yes button for the push request: it records success, sets up pushes, logs an analytics event and
 * closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class PopupPushRequestYesButton : AbstractButton
{
    [Inject]
    private PopupManager _popupManager;
    [Inject]
    private PushRequestPopupRequestChecker _pushRequestChecker;

    protected override void ButtonAction()
    {
        // The flag is set before the close, so the checker already sees success when the popup
        // goes away.
        _pushRequestChecker.PushRequestSuccess = true;
        PushController.Instance.Create();
        PushController.Instance.CreatePushes();

        AnalyticsController.LogEventToAppMetrica("Pushes", new List<string>() { "yes_button" });
        _popupManager.ClosePopup(null);
    }
}
