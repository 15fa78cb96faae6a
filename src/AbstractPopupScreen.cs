/*
 * Base class for popup screens that sets up the shared popup camera and then hands the show and
 * hide animations to subclasses. Show records the data and the visible flag, sets the tk2d
 * camera's auto-scale mode from the data, points every listed camera anchor at the popup camera,
 * and calls OnShow with the caller's callback. Hide clears the flag and defers to OnHide. When a
 * close button is assigned, it scales in after a configurable delay. Show uses the field-injected
 * PopupManager, so instances have to come through the Zenject container.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;

public abstract class AbstractPopupScreen : MonoBehaviour
{
    [Inject] private readonly PopupManager _popupManager;
    [SerializeField] private Transform _closeButton;
    [SerializeField] private List<tk2dCameraAnchor> _anchors = new List<tk2dCameraAnchor>();
    /// <summary>
    /// Delay in seconds before the close button scales in; zero shows it at full size at once.
    /// </summary>
    [SerializeField, Range(0,10)] private float _closeButtonShowTime = 3.5f;
    public PopupData PopupData { get; private set; }
    public bool IsShown { get; private set; }

    protected abstract void OnShow(Action callback);
    protected abstract void OnHide(Action callback);
    
    public void Show(PopupData popupData, Action callback)
    {
        IsShown = true;
        PopupData = popupData;
        // Only a screen of exactly 1125 by 2436, in either orientation, can skip the camera-fit
        // change, and only when the data sets IgnoreForIphoneX. Every other screen size applies
        // the fit.
        if ((Screen.height == 1125 || Screen.width == 1125) &&
            (Screen.height == 2436 || Screen.width == 2436))
        {
            if (!popupData.IgnoreForIphoneX)
            {
                _popupManager.PopupCamera.Tk2dCamera.CurrentResolutionOverride.autoScaleMode = popupData.CameraFit;
            }
        }        
        else
        {
            _popupManager.PopupCamera.Tk2dCamera.CurrentResolutionOverride.autoScaleMode = popupData.CameraFit;
        }
        // Anchors are re-pointed so they lay out relative to the popup camera rather than
        // whichever camera they had.
        _anchors.ForEach(a => a.AnchorCamera = _popupManager.PopupCamera.Camera);
        OnShow(callback);

        // The tween starts as soon as OnShow returns, not when its callback fires. With the
        // default 3.5 s delay and the 0.5 s tween, the button reaches full size 4 s after Show.
        if (_closeButton != null)
        {
            if (_closeButtonShowTime == 0){
                _closeButton.localScale = new Vector3(1f,1f,1f);
            }else{
                _closeButton.localScale = new Vector3(0f,0f,0f);
                _closeButton.DOScale(new Vector3(1f,1f,1f),0.5f).SetEase(Ease.OutBack).SetDelay(_closeButtonShowTime);
            } 
        }
    }

    public void Hide(Action callback)
    {
        // IsShown turns false at once, before the hide animation has finished.
        IsShown = false;
        OnHide(callback);
    }
    private void ShowCloseButton(){
    }
}
