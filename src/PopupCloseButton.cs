/*
 * Button that asks the injected PopupManager to close a popup through ClosePopup.
 */
using Zenject;

public class PopupCloseButton : AbstractButton
{
    [Inject] private readonly PopupManager _popupManager;

    protected override void ButtonAction()
    {
        _popupManager.ClosePopup();
    }
}
