/*
 * Shows the measured FPS in a TextMeshPro label, with at least two digits. It is red below 20,
 * white from 20 up to 40, and green from 40 up.
 */
using UnityEngine;
using TMPro;

public class HudFPSVisualizer : HUDFPS
{
	[SerializeField]
	private TextMeshPro _fpsVisualizer = null;

	protected override void ShowFPS(float fps)
	{
		if(fps < 20.0f)
		{
			_fpsVisualizer.text = string.Format("<color=red>FPS: {0:00}</color>", fps);
		}
		else if(fps < 40.0f)
		{
			_fpsVisualizer.text = string.Format("<color=white>FPS: {0:00}</color>", fps);
		}
		else
		{
			_fpsVisualizer.text = string.Format("<color=green>FPS: {0:00}</color>", fps);
		}
	}
}
