/*
 * Shows and hides a blocking load screen. The IsLoadScreenShowed setter switches the screen object
 * and its input collider together. Show activates the screen immediately, then waits
 * LoadScreenShowTime before invoking the callback. Hide does the reverse: it waits
 * LoadScreenHideTime, then deactivates the screen and invokes the callback. Both return their wait
 * time so callers can schedule around it. The coroutines run on this component, so it must be
 * active.
 */
using System.Collections;
using UnityEngine;

public class LoadscreenManager : MonoBehaviour
{
    /// <summary>
    /// Applied in Start through the setter, so the screen and collider start in this state.
    /// </summary>
    [SerializeField] protected bool _loadScreenDefaultState;
    [SerializeField] protected float LoadScreenShowTime = 0.1f;
    [SerializeField] protected float LoadScreenHideTime = 0.1f;
    [SerializeField] protected GameObject _screen;
    [SerializeField] protected Collider _collider;
    protected bool isLoadScreenShowed;

    private bool _isLevelPreviewActive;

    public virtual bool IsLoadScreenShowed
    {
        get { return this.isLoadScreenShowed; }
        protected set
        {
            isLoadScreenShowed = value;
            _screen.SetActive(IsLoadScreenShowed);
            _collider.enabled = IsLoadScreenShowed;
        }
    }

    protected virtual void Start()
    {
        IsLoadScreenShowed = this._loadScreenDefaultState;
    }

    public float Show(LevelId nextLevel, System.Action callback)
    {
        StartCoroutine(ShowCoroutine(nextLevel, callback));
        return LoadScreenShowTime;
    }

    protected virtual IEnumerator ShowCoroutine(LevelId nextLevel, System.Action callback)
    {
        IsLoadScreenShowed = true;
        yield return new WaitForSeconds(LoadScreenShowTime);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    public float Hide(System.Action callback)
    {
        StartCoroutine(HideCoroutine(callback));
        return LoadScreenHideTime;
    }

    protected virtual IEnumerator HideCoroutine(System.Action callback)
    {
        // The screen stays up for the whole hide time (0.1 s by default) before turning off.
        yield return new WaitForSeconds(LoadScreenHideTime);
        IsLoadScreenShowed = false;
        if (callback != null)
        {
            callback.Invoke();
        }
    }
}
