/*
 * Owns a pool of runtime obstacles built from one prefab and hands them out on request.
 */
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerObstaclePoolController : MonoBehaviour {
		[Inject] private DiContainer _diContainer;

		[SerializeField] private Transform _prefab;

		private GenericPool<RunnerSpawnInRuntimeObstacleController> _obstaclePool;

		public GenericPool<RunnerSpawnInRuntimeObstacleController> Pool {
			get { return this._obstaclePool; }
		}

		public RunnerSpawnInRuntimeObstacleController GetItem() {
			// Returns null until Start has created the pool.
			if (this._obstaclePool == null) return null;
			return this._obstaclePool.GetObjectFromPool();
		}

		private void Start() {
			// Pooled instances go under a new root object named after the prefab with a _Pool
			// suffix.
			this._obstaclePool = new GenericPool<RunnerSpawnInRuntimeObstacleController>(this._diContainer,	_prefab.gameObject, 1, new GameObject($"{_prefab.name}_Pool").transform);
		}
	}
}
