/*
 * Base for spawnable chunks: it knows its dock point, its pool and a reuse priority, and resets
 * its subitems when reused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Games {
	public class RunnerSpawnServiceItem : MonoBehaviour {
		[SerializeField] protected Transform _dockPoint;
		[SerializeField, HideInInspector] protected List<RunnerSpawnServiceSubitem> subItems;
		[SerializeField, HideInInspector] protected List<Material> _chunkMaterials;

		private GenericPool<RunnerSpawnServiceItem> myPool;

		public Transform DockPoint {
			get { return this._dockPoint; }
		}

		public bool IsBadItem {
			get {
				// Unity's null comparison also catches destroyed subitems.
				return subItems.Any(obj => obj == null);
			}
		}

		public GenericPool<RunnerSpawnServiceItem> Pool {
			set { this.myPool = value; }
		}

		/// <summary>
		/// Starts at 1000; RunnerRoadSpawnService lowers it on each use.
		/// </summary>
		private int _priority = 1000;

		public int Priority {
			get { return this._priority; }
			set { this._priority = value; }
		}

		#region XmasThemeChange

		protected virtual void ChangeTheme() {}

		#endregion

		public virtual void Reuse() {
			subItems.ForEach(subItem => {
				// A null subitem is logged and skipped.
				if (subItem == null) Debug.Log(transform.name);
				else subItem.Reuse();
			});
		}

		public void Release() {
			// Needs Pool to have been set by the spawner first.
			myPool.ReleaseObject(this);
		}
	}
}
