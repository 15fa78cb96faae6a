/*
 * Stores a Zenject-injected callback and runs it when the popup hides.
 */
using UnityEngine;

public class PopupPushRequest : PopupScreenWindow
{
    System.Action _closeCallback;
    [Zenject.Inject]
    private void SetCloseCallback(System.Action callback)
    {
        _closeCallback = callback;
    }

    protected override void OnHide(System.Action callback)
    {
        // The stored callback runs in place of the hide callback that is passed in.
        if (_closeCallback != null)
            _closeCallback();
    }
}
