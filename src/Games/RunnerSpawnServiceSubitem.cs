using System.Collections.Generic;
using UnityEngine;

namespace Games {
	public class RunnerSpawnServiceSubitem : MonoBehaviour {
		private List<RunnerSpawnServiceSubitemMemory> objMemory = new List<RunnerSpawnServiceSubitemMemory>();

		/// <summary>
		/// On the first reuse the layout is recorded; after that it is put back to that recorded
		/// state.
		/// </summary>
		public void Reuse() {
			if (objMemory.IsNullOrEmpty()) {
				RememberAll(transform);
			}
			else {
				RestoreObject();
			}
		}

		/// <summary>
		/// Records this transform and every transform below it, depth first.
		/// </summary>
		private void RememberAll(Transform tr) {
			objMemory.Add(new RunnerSpawnServiceSubitemMemory(tr, tr.parent, tr.localPosition, tr.localRotation, tr.gameObject.activeSelf));
			foreach (Transform obj in tr) {
				RememberAll(obj);
			}
		}

		/// <summary>
		/// Only values that differ are written, which avoids needless transform changes.
		/// </summary>
		private void RestoreObject() {
			objMemory.ForEach(subitem => {
				if (subitem.Obj.parent != subitem.Parent)
					subitem.Obj.SetParent(subitem.Parent);
				if (subitem.Obj.localPosition != subitem.Position)
					subitem.Obj.localPosition = subitem.Position;
				if (subitem.Obj.localRotation != subitem.Rotation)
					subitem.Obj.localRotation = subitem.Rotation;
				if (subitem.Obj.gameObject.activeSelf != subitem.ActiveSelf)
					subitem.Obj.gameObject.SetActive(subitem.ActiveSelf);

			});
		}
	}

}
