/*
 * Environment spawner that builds a pool for each prefab and for a rotated copy of each, shuffles
 * the pools once, and then hands them out in that fixed cycle.
 */
using System.Collections.Generic;
using System.Linq;
using Games.Runner;
using UnityEngine;
using Zenject;

namespace Games {
	public class RunnerEnviromentSpawnService : RunnerSpawnService {
		/// <summary>
		/// Does not call the base Init, so the rotated pools are built here before Pregenerate
		/// runs.
		/// </summary>
		public override void Init(List<RunnerSpawnServiceItem> prefabsForSpawn, Transform startGenerationPoint,
			Transform cameraTR,
			float spawnDistance = 50) {
			_cameraTR = cameraTR;
			this._spawnDistance = spawnDistance;
			this._prefabsForSpawn = prefabsForSpawn;
			this._startGenerationPoint = startGenerationPoint;
			_prefabsForSpawn.ForEach((chunk) => {
				this._poolsOfSpawn.Add(_diContainer.Instantiate<GenericPool<RunnerSpawnServiceItem>>(
					new object[] {chunk.gameObject, 1, this.transform}));
			});
			_prefabsForSpawn.ForEach((chunk) => {
				var rotatedChunk = _diContainer.InstantiatePrefabForComponent<RunnerSpawnServiceItem>(chunk);
				// Unity names instantiated copies with a seven-character (Clone) suffix, which is
				// cut off and replaced by _Rotated.
				rotatedChunk.transform.name = rotatedChunk.transform.name.Substring(0, rotatedChunk.transform.name.Length - 7) + "_Rotated";
				((RunnerEnviromentChunk)rotatedChunk).RotateChunk();
				// The copy stays inactive and only serves as the source for its pool.
				rotatedChunk.gameObject.SetActive(false);
				this._poolsOfSpawn.Add(_diContainer.Instantiate<GenericPool<RunnerSpawnServiceItem>>(
					new object[] {rotatedChunk.gameObject, 1, this.transform}));
			});
			// Ordering by a random key shuffles the pools once.
			_poolsOfSpawn = _poolsOfSpawn.OrderBy(obj => Random.Range(0f, 1f)).ToList();
			Pregenerate();
		}

		#region Overrides of RunnerSpawnService

		protected override RunnerSpawnServiceItem SpawnChunkAt(Vector3 spawnPoint) {
			// Round robin: the first pool is used and moved to the back, so pools A, B, C yield A,
			// B, C, A.
			var nextPool = _poolsOfSpawn.First();
			var obj = nextPool.GetObjectFromPool();
			_poolsOfSpawn.RemoveAt(0);
			_poolsOfSpawn.Add(nextPool);
			obj.Pool = nextPool;
			obj.transform.SetParent(_startGenerationPoint);
			obj.transform.position = spawnPoint;
			obj.Reuse();
			return obj;
		}

		#endregion
	}

}
