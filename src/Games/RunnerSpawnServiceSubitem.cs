/*
 * Records the local state of a transform tree the first time it is reused and puts that state back
 * on every later reuse.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Games {
	public class RunnerSpawnServiceSubitem : MonoBehaviour {
		private List<RunnerSpawnServiceSubitemMemory> objMemory = new List<RunnerSpawnServiceSubitemMemory>();

		/// <summary>
		/// The first call takes the snapshot, so the state at first spawn becomes the baseline.
		/// </summary>
		public void Reuse() {
			if (objMemory.IsNullOrEmpty()) {
				RememberAll(transform);
			}
			else {
				RestoreObject();
			}
		}

		private void RememberAll(Transform tr) {
			// A parent is recorded before its children, in tree order.
			objMemory.Add(new RunnerSpawnServiceSubitemMemory(tr, tr.parent, tr.localPosition, tr.localRotation, tr.gameObject.activeSelf));
			foreach (Transform child in tr) {
				RememberAll(child);
			}
		}

		private void RestoreObject() {
			objMemory.ForEach(saved => {
				// The parent is restored before local position and rotation, because reparenting
				// keeps the world position and so changes the local values.
				if (saved.Obj.parent != saved.Parent)
					saved.Obj.SetParent(saved.Parent);
				if (saved.Obj.localPosition != saved.Position)
					saved.Obj.localPosition = saved.Position;
				if (saved.Obj.localRotation != saved.Rotation)
					saved.Obj.localRotation = saved.Rotation;
				if (saved.Obj.gameObject.activeSelf != saved.ActiveSelf)
					saved.Obj.gameObject.SetActive(saved.ActiveSelf);

			});
		}
	}

}
