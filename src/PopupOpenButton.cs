/*
 * A button that, when pressed, asks the injected PopupManager to show the popup id chosen in the
 * inspector.
 */
using UnityEngine;
using Zenject;


public class PopupOpenButton : AbstractButton
{
    [Inject]
    private readonly PopupManager _popupManager;

    [SerializeField]
    private PopupId _popupId;

    protected override void ButtonAction()
    {
        _popupManager.ShowPopup(_popupId);
    }
}
