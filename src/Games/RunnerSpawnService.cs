/*
 * Keeps a line of pooled chunks joined dock to dock ahead of a camera. Init builds one pool per
 * prefab and fills the line with Pregenerate. Update then releases the oldest chunk once it falls
 * behind the camera and appends one when the newest gets close. Subclasses override SpawnChunkAt
 * to change how each chunk is chosen. Update does nothing until Init has filled _spawnedItems.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Games {
	public class RunnerSpawnService : MonoBehaviour {
		[InjectOptional] protected readonly DiContainer _diContainer;

		protected Transform _cameraTR;
		protected Transform _startGenerationPoint;
		protected List<RunnerSpawnServiceItem> _prefabsForSpawn;
		protected float _spawnDistance = 50;

		protected List<RunnerSpawnServiceItem> _spawnedItems = new List<RunnerSpawnServiceItem>();
		protected List<GenericPool<RunnerSpawnServiceItem>> _poolsOfSpawn = new List<GenericPool<RunnerSpawnServiceItem>>();

		public List<RunnerSpawnServiceItem> SpawnedItems {
			get { return this._spawnedItems; }
		}

		public virtual void Init(List<RunnerSpawnServiceItem> prefabsForSpawn, Transform startGenerationPoint,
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
			Pregenerate();
		}

		#region Spawn/Despawn

		public void Pregenerate() {
			Vector3 point = _startGenerationPoint.position;
			// The do/while places at least one chunk; each new chunk starts at the previous one's
			// dock point until that point is at least _spawnDistance from the camera.
			do {
				var newChunk = SpawnChunkAt(point);
				_spawnedItems.Add(newChunk);
				point = newChunk.DockPoint.position;
			} while (Vector3.Distance(point, _cameraTR.position) < _spawnDistance);
		}

		private void SpawnNextChunk() {
			_spawnedItems.Add(SpawnChunkAt(_spawnedItems.Last().DockPoint.position));
		}

		protected virtual RunnerSpawnServiceItem SpawnChunkAt(Vector3 spawnPoint) {
			GenericPool<RunnerSpawnServiceItem> randomPool = _poolsOfSpawn.GetRandomItem();
			var obj = randomPool.GetObjectFromPool();
			obj.Pool = randomPool;
			// Pool is set before Reuse, so Release can later return the chunk.
			obj.transform.SetParent(_startGenerationPoint);
			obj.transform.position = spawnPoint;
			obj.Reuse();
			return obj;
		}

		#endregion

		private void Update() {
			if (_spawnedItems.Count > 0) {
				RunnerSpawnServiceItem firstItem = _spawnedItems.First();
				RunnerSpawnServiceItem lastItem = _spawnedItems.Last();
				// Only z is compared, so the road is taken to run along +z; at most one chunk is
				// released and one added per frame.
				if (firstItem.DockPoint.position.z < _cameraTR.position.z) {
					_spawnedItems.Remove(firstItem);
					firstItem.Release();
				}

				if (lastItem.DockPoint.position.z - _cameraTR.position.z < _spawnDistance) {
					SpawnNextChunk();
				}
			}
		}
	}
}
