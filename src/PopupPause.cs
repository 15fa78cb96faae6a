/*
 * Pause popup that resumes the runner only after its hide finishes and the caller's callback has
 * run.
 */
using DG.Tweening;
using Games;
using TMPro;
using UnityEngine;
using Zenject;
using Games.Runner;

public class PopupPause : PopupScreenWindow
{
    [Inject]
    private LevelChanger _levelChanger;

    [Inject]
    private RunnerPauseController _pauseController;

    protected override void OnHide(System.Action callback)
    {
        base.OnHide(() =>
        {
            if (callback != null)
                callback();

            // Unpausing last keeps gameplay frozen until the popup is fully gone.
            _pauseController.Unpause();
        });
    }
}
