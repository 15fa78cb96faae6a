/*
 * Passes the serialized pivot transform to the injected game controller once, on Start, so
 * injection must be done by then.
 */
using Zenject;

using UnityEngine;
using Games.Runner;

/// <summary>
/// Holds scan camera setup transform. 
/// </summary>
public class ScanCameraSetupPivot : MonoBehaviour
{
	[Inject] private RunnerBaseGameController _gameController;
	[SerializeField] private Transform _scanCameraSetupPivot;
	private void Start()
	{
		_gameController.ReportScanCameraSetupPivot(_scanCameraSetupPivot);
	}
}
