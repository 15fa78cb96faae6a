/*
 * Describes one road piece for the path builder, which follows Connections from road to road and
 * adds MiddlePoints nearest-first.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunnerRoad : MonoBehaviour
{
	[SerializeField] private List<Transform> connectionCheckPoints;
	[SerializeField] private List<RunnerRoad> connections;
	[SerializeField] private List<Transform> middlePoints;

	[SerializeField] private Spline roadSpline;

	public List<RunnerRoad> Connections => connections;

	public List<Transform> MiddlePoints => middlePoints;

	public Spline RoadSpline => roadSpline;
}
