/*
 * Picks road chunks that match the current difficulty, favouring those used least.
 */
using System.Linq;
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerRoadSpawnService : RunnerSpawnService {
		[Inject] private RunnerDifficultyController _difficultyController;
		protected override RunnerSpawnServiceItem SpawnChunkAt(Vector3 spawnPoint) {
			var container = _poolsOfSpawn.FindAll(obj => ((RunnerChunk) obj.GetOrigin()).Difficulty == _difficultyController.CurrentDifficulty).ToList();
			// Max throws if no chunk has the current difficulty.
			var maxPriority = container.Max(obj => obj.GetOrigin().Priority);
			var maxPriorityPool = container.FindAll(obj => obj.GetOrigin().Priority == maxPriority);
			GenericPool<RunnerSpawnServiceItem> randomPool = maxPriorityPool.GetRandomItem();

			RunnerSpawnServiceItem obj = randomPool.GetObjectFromPool();
			obj.Pool = randomPool;
			obj.transform.SetParent(_startGenerationPoint);
			obj.transform.position = spawnPoint;
			obj.Reuse();
			// Lowering priority after each use rotates through chunks of the same difficulty: with
			// three at 1000, the used one drops to 999 and the other two come first.
			randomPool.GetOrigin().Priority--;
			return obj;
		}
	}
}
