/*
 * Deactivates its GameObject on enable when the injected detector reports a low-end device.
 */
using UnityEngine;
using Zenject;

public class HighEndDeviceElement : MonoBehaviour
{
	[Inject]
	private ILowEndDeviceDetector _lowEndDeviceDetector = null;
	
	private void OnEnable()
	{
		if (_lowEndDeviceDetector.IsLowEndDevice)
		{
			gameObject.SetActive(false);
		}
	}
}
