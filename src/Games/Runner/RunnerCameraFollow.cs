/*
 * Eases a transform's x toward a target each frame, leaving y and z as they are.
 */
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerCameraFollow : MonoBehaviour {
		[SerializeField] private Transform _target;
		[SerializeField] private Transform _catchedTR;

		public Transform Target {
			set { this._target = value; }
		}

		private void LateUpdate() {
			if (this._target == null) return;
			// Moves 20% of the remaining gap per frame: from 0 toward 10 gives 2, then 3.6.
			this._catchedTR.position = new Vector3(Mathf.Lerp(_catchedTR.position.x, _target.position.x, 0.2f),
				_catchedTR.position.y, _catchedTR.position.z);
		}
	}
}
