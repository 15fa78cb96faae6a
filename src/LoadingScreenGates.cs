using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The loading overlay shaped as gates: the door parts close over the screen, the level map shows
/// on them while the next scene loads, and the doors open again afterwards.
/// </summary>
public class LoadingScreenGates : LoadscreenManager
{
    [SerializeField]
    private List<LoadscreenDoorPartData> _doorParts = new List<LoadscreenDoorPartData>();
    [SerializeField]
    private LoadScreenMap _map;

    protected override void Start()
    {
        base.Start();

        // The doors start where the default state leaves them, closed or open.
        _doorParts.ForEach(a => a.Part.localPosition = _loadScreenDefaultState ? a.ShowWp : a.HideWp);
    }

    protected override IEnumerator ShowCoroutine(LevelId nextLevel, System.Action callback)
    {
        IsLoadScreenShowed = true;
        MoveDoors(true, LoadScreenShowTime);
        yield return new WaitForSeconds(LoadScreenShowTime);

        _map.Show(LoadScreenShowTime);
        yield return new WaitForSeconds(LoadScreenShowTime);

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    protected override IEnumerator HideCoroutine(System.Action callback)
    {
        _map.Hide(LoadScreenHideTime);
        yield return new WaitForSeconds(LoadScreenHideTime);

        MoveDoors(false, LoadScreenHideTime);
        yield return new WaitForSeconds(LoadScreenHideTime);

        IsLoadScreenShowed = false;
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    private void MoveDoors(bool show, float time)
    {
        _doorParts.ForEach(a => a.Part.DOLocalMove(show ? a.ShowWp : a.HideWp, time));
    }
}
