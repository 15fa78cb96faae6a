/*
 * Window popup that slides _window between its hidden and shown local positions with DOTween,
 * optionally plays a sound, and calls back when the move completes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PopupScreenWindow : AbstractPopupScreen
{
    [SerializeField] protected Transform _window;
    [SerializeField] protected bool _isShowSound;
    [SerializeField] protected Vector3 _showedPos = new Vector3(0,0,0);
    [SerializeField] protected Ease _showEase = Ease.OutBack;
    [SerializeField] protected float _showTime = 0.2f;
    [SerializeField] protected Vector3 _hiddenPos = new Vector3(0, -20.48f, 0);
    [SerializeField] protected Ease _hideEase = Ease.InBack;
    [SerializeField] protected float _hideTime = 0.2f;
    [SerializeField] protected bool _isHideSound;


    protected virtual void Awake()
    {
        // Awake places the window at the hidden position so the first Show slides it in.
        _window.localPosition = _hiddenPos;
    }
    
    
    protected override void OnShow(Action callback)
    {
        if (_isShowSound){
            SoundManager.PlaySound("ui_popupShow");
        }
        // The callback runs in OnComplete, after the eased move; the default OutBack ease
        // overshoots the target before settling.
        _window.DOLocalMove(_showedPos, _showTime).SetEase(_showEase).OnComplete(() =>
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        });
    }
    protected override void OnHide(Action callback)
    {
        if (_isHideSound){
            SoundManager.PlaySound("ui_popupHide");
        }
        _window.DOLocalMove(_hiddenPos, _hideTime).SetEase(_hideEase).OnComplete(() =>
        {
            if (callback != null)
            {
                callback.Invoke();
            }
        });

    }

}
