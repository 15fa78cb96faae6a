/*
 * Pairs an obstacle prefab with its spawn chance, serializable so both can be set in the
 * inspector.
 */
using System;
using UnityEngine;

namespace Games.Runner
{
    [Serializable]
    public class RunnerSpawnObstacle
    {
        [SerializeField] private RunnerSimpleObstacleController obstacle;
        [SerializeField] private float spawnChance;

        public RunnerSimpleObstacleController Obstacle => obstacle;

        public float SpawnChance => spawnChance;
    }
}
