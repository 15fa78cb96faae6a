/*
 * Holds a fill rate that the inspector limits to 0 through 3.
 */
using System;
using UnityEngine;

[Serializable]
public class RunnerSpawnDistance
{
	[SerializeField, Range(0, 3)] private int fillRate;

	public int FillRate => fillRate;
}
