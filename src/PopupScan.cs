using System;
using UnityEngine;
using Zenject;

/// <summary>
/// The scan screen: its camera looks from the pivot the level reported.
/// </summary>
public class PopupScan : PopupScreenWindow
{
    [SerializeField] private Transform _scanCamera;

    private Transform _scanCameraSetupPivot;

    [Inject]
    private void Init(Transform scanCameraSetupPivot)
    {
        _scanCameraSetupPivot = scanCameraSetupPivot;
    }

    /// <summary>
    /// Placed on show, after the popup manager has set the popup's own place.
    /// </summary>
    protected override void OnShow(Action callback)
    {
        _scanCamera.position = _scanCameraSetupPivot.position;
        _scanCamera.rotation = _scanCameraSetupPivot.rotation;
        base.OnShow(callback);
    }
}
