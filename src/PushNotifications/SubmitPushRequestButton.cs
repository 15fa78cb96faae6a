/*
 * When pressed, marks pushes as available, lets PushController create its service if it has none
 * yet, and closes the top popup.
 */
using UnityEngine;
using Zenject;

namespace PushNotifications
{
    public class SubmitPushRequestButton : AbstractButton
    {
        [Inject]
        private readonly PopupManager _popupManager;

        protected override void ButtonAction()
        {
            PushController.Instance.IsAvailibale = true;
            PushController.Instance.Create();
            _popupManager.ClosePopup();
        }
    }
}
