/*
 * Fullscreen popup that fades its background sprite in and out. Show and hide each run a coroutine
 * that starts the fade and invokes the callback after showTime or hideTime. The wait happens even
 * when no background sprite is assigned.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupScreenFullscreen : AbstractPopupScreen
{
    [SerializeField] protected tk2dBaseSprite mainBG;
    [SerializeField] protected float showTime = 0.2f;
    [SerializeField] protected float hideTime = 0.2f;
    
    private void Awake()
    {
        // The background starts transparent so the first Show fades in from zero.
        if (mainBG != null)
        {
            mainBG.SetAlpha(0f, 0f);
        }
    }

    protected override void OnShow(Action callback)
    {
        StartCoroutine(OnShowCoroutine(callback));
    }
    
    protected override void OnHide(Action callback)
    {
        StartCoroutine(OnHideCoroutine(callback));
    }
    
    protected virtual IEnumerator OnShowCoroutine(Action callback)
    {
        if (mainBG != null)
        {
            mainBG.SetAlpha(1f, showTime); 
        }

        // Waits as long as the fade, so the callback fires once the background is fully opaque.
        yield return new WaitForSeconds(showTime);
        if (callback != null)
        {
            callback.Invoke();
        }
    }
    
    protected virtual IEnumerator OnHideCoroutine(Action callback)
    {
        if (mainBG != null)
        {
            mainBG.SetAlpha(0f, hideTime);   
        }

        yield return new WaitForSeconds(hideTime);
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}
