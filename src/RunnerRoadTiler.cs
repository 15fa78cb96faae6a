/*
 * Tiles the road texture lengthwise by the spline length or, with no spline, the world Z scale, so
 * a scale of 5 repeats it five times.
 */
using UnityEngine;

public class RunnerRoadTiler : MonoBehaviour
{
	[SerializeField] private MeshRenderer meshRenderer;
	[SerializeField] private Spline roadSpline;

	private void Start()
	{
		if (roadSpline == null)
		{
			meshRenderer.material.SetTextureScale("_MainTex", new Vector2(1, transform.lossyScale.z));
		}
		else
		{
			meshRenderer.material.SetTextureScale("_MainTex", new Vector2(1, roadSpline.Length));
		}
	}
}
