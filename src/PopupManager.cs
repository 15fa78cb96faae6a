/*
 * Keeps a stack of popup screens whose last entry is on top and drives the shared PopupCamera
 * around it. ShowPopup first hides a visible top popup and retries from that hide's callback, then
 * creates, pushes and shows the new screen. ClosePopup hides the top, after which
 * ComleteClosePopup destroys it and reshows the one below. Camera input is off during each
 * animation and comes back on in its callback. A level load empties the stack and resets the
 * camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class PopupManager : MonoBehaviour
{
    [Inject]
    protected readonly LevelChanger _levelCanger;

    [Inject]
    protected readonly PopupFactory _popupFactory;

    [SerializeField]
    private PopupCamera _popupCamera;

    [SerializeField]
    protected float popupsOffset = 80;

    /// <summary>
    /// Index 0 is the oldest popup and Last() is the one on screen. Screens hidden by HidePopup
    /// stay here, deactivated, until they are revealed again or removed.
    /// </summary>
    protected List<AbstractPopupScreen> popupsStack = new List<AbstractPopupScreen>();

    public event Action<PopupId> OnPopupShow;
    public event Action<PopupId> OnPopupHide;
    public event Action<PopupId> OnPopupClose;

    public PopupCamera PopupCamera
    {
        get { return _popupCamera; }
    }

    public bool IsAnyPopupsOpened
    {
        get { return popupsStack.Any(); }
    }

    /// <summary>
    /// Falls back to PopupId.Win when nothing is open, so callers get a value instead of the
    /// exception Last() throws on an empty list.
    /// </summary>
    public PopupId LastPopupId
    {
        get
        {
            if (popupsStack.IsNullOrEmpty())
                return PopupId.Win;

            return popupsStack.Last().PopupData.PopupId;
        }
    }

    protected virtual void OnEnable()
    {
        _levelCanger.OnStartLoad += StartLoad;
    }

    protected virtual void OnDisable()
    {
        _levelCanger.OnStartLoad -= StartLoad;
    }

    /// <summary>
    /// Bound to LevelChanger.OnStartLoad in OnEnable. It destroys every screen still in the stack,
    /// hidden ones included, with no hide animation or close event, and returns the camera to its
    /// no-popup state.
    /// </summary>
    protected virtual void StartLoad(LevelId levelId)
    {
        popupsStack.ForEach(screen =>
        {
            if (screen != null && screen.gameObject != null)
                Destroy(screen.gameObject);
        });
        popupsStack.Clear();

        PopupCamera.HideDummy();
        PopupCamera.BlockColliderEnabled = false;
        PopupCamera.InputEnabled = true;
    }

    public virtual void ShowPopup(PopupId popupId, Action callback = null, params object[] args)
    {
        // A visible top popup is hidden first and this call is repeated from the hide callback.
        // The hidden screen stays in the stack under the new one.
        if (IsAnyPopupsOpened && popupsStack.Last().IsShown)
        {
            HidePopup(() => ShowPopup(popupId, callback, args));
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, "bgmusic", 0.5f, 0.1f);
            return;
        }

        var poupData = _popupFactory.GetPopupData(popupId);

        // An id the factory has no data for is dropped with no stack change, camera change or
        // event.
        if (poupData == null)
            return;

        var poupScreen = _popupFactory.Create(poupData, args);

        popupsStack.Add(poupScreen);
        // Each deeper entry sits 5 units lower in z. With popupsOffset 80, the third popup (index
        // 2) gets z = 80 - 2*5 = 70.
        poupScreen.transform.localPosition = new Vector3(0, 0, popupsOffset - popupsStack.FindIndex(a => a == poupScreen) * 5);

        PopupCamera.InputEnabled = false;

        if (poupData.PopupType == PopupType.Modal)
            PopupCamera.ShowDummy();

        PopupCamera.BlockColliderEnabled = true;

        poupScreen.Show(poupData, () =>
        {
            if (callback != null)
                callback();

            _popupCamera.InputEnabled = true;
        });

        PopupShowEvent(popupId);

        SoundManager.ChangeSoundVolume(SoundKeyType.tag, "bgmusic", 0.5f, 0.1f);
    }

    public virtual void ClosePopup(Action callback = null)
    {
        if (!IsAnyPopupsOpened)
            return;

        var popup = popupsStack.Last();

        PopupCamera.InputEnabled = false;

        // A confirmation popup asks first. Confirming runs the same hide-and-complete path as
        // below, while cancelling only restores input and leaves the stack as it was.
        if (popup is PopupScreenWindowWithCloseConfirmation)
        {
            var popupConfirm = (PopupScreenWindowWithCloseConfirmation)popup;
            popupConfirm.AskToClosePopup(() => popup.Hide(() =>
            {
                PopupCamera.InputEnabled = true;

                ComleteClosePopup();

                if (callback != null)
                    callback();

                PopupCloseEvent(popup.PopupData.PopupId);
            }),
                                        () => PopupCamera.InputEnabled = true);
            return;
        }

        // Input comes back before a popup below is revealed, so it stays off until that show ends.
        popup.Hide(() =>
        {
            PopupCamera.InputEnabled = true;

            ComleteClosePopup();

            if (callback != null)
                callback();

            PopupCloseEvent(popup.PopupData.PopupId);
        });
    }

    /// <summary>
    /// Unlike ClosePopup, this keeps the top screen in the stack and only deactivates it, so
    /// ComleteClosePopup can reactivate and reshow it later.
    /// </summary>
    protected virtual void HidePopup(Action callback)
    {
        if (!IsAnyPopupsOpened)
            return;

        PopupCamera.InputEnabled = false;

        var popup = popupsStack.Last();

        // Input comes back before the callback, so a popup the callback shows keeps it off
        // until its own show ends.
        popup.Hide(() =>
        {
            popup.gameObject.SetActive(false);

            PopupCamera.InputEnabled = true;

            if (callback != null)
                callback();

            PopupHideEvent(popup.PopupData.PopupId);
        });
    }

    /// <summary>
    /// Indices outside the stack are ignored. The removed screen is destroyed with no animation,
    /// events or camera changes.
    /// </summary>
    public virtual void RemovePopupFromStack(int index)
    {
        if (index >= 0 && popupsStack.Count > index)
        {
            var popup = popupsStack[index];
            popupsStack.Remove(popup);
            Destroy(popup.gameObject);
        }
    }

    public virtual void RemovePenultPopupFromStack()
    {
        RemovePopupFromStack(popupsStack.Count - 2);
    }

    public virtual void RemoveAllFromStack()
    {
        // Drops every screen that reports not shown, such as those hidden under the top, and
        // leaves shown ones in place.
        while (popupsStack.Any(obj => !obj.IsShown))
        {
            var index = popupsStack.FindIndex(obj => !obj.IsShown);
            var popup = popupsStack[index];
            popupsStack.RemoveAt(index);
            Destroy(popup.gameObject);
        }
    }

    /// <summary>
    /// Expects a non-empty stack, because Last() is read without a check. Here it runs from
    /// ClosePopup's hide callbacks.
    /// </summary>
    protected virtual void ComleteClosePopup()
    {
        var popup = popupsStack.Last();

        popupsStack.Remove(popup);
        Destroy(popup.gameObject);

        if (IsAnyPopupsOpened)
        {
            var hidePopup = popupsStack.Last();

            PopupCamera.InputEnabled = false;

            hidePopup.gameObject.SetActive(true);

            hidePopup.Show(hidePopup.PopupData, () => _popupCamera.InputEnabled = true);

            // The dummy stays up only if the revealed popup is modal.
            if (hidePopup.PopupData.PopupType != PopupType.Modal)
                PopupCamera.HideDummy();
        }
        else
        {
            PopupCamera.HideDummy();
            PopupCamera.BlockColliderEnabled = false;
            // Music returns to full volume only when the last popup closes, undoing the 0.5 that
            // ShowPopup sets.
            SoundManager.ChangeSoundVolume(SoundKeyType.tag, "bgmusic", 1f, 0.1f);
        }
    }

    protected void PopupShowEvent(PopupId popupId)
    {
        if (OnPopupShow != null)
            OnPopupShow(popupId);
    }

    protected void PopupHideEvent(PopupId popupId)
    {
        if (OnPopupHide != null)
            OnPopupHide(popupId);
    }

    protected void PopupCloseEvent(PopupId popupId)
    {
        if (OnPopupClose != null)
            OnPopupClose(popupId);
    }
}
