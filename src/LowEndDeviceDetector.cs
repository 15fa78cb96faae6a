/*
 * Treats the device as low-end when the screen is 800 pixels wide or narrower; IsHighEndDevice is
 * the opposite. Initialize sets up a prefs flag.
 */
using UnityEngine;
using Zenject;

public class LowEndDeviceDetector : ILowEndDeviceDetector, IInitializable
{
	private SerializedPrefsBool _lowEndDevice;

	public void Initialize()
	{
		_lowEndDevice = new SerializedPrefsBool("Common.LowEndDevice".EncryptToBase64(), false);
	}

	public bool IsLowEndDevice
	{
		get
		{
			return Screen.width <= 800;
		}
	}

	public bool IsHighEndDevice
	{
		get { return !IsLowEndDevice; }
	}
}
