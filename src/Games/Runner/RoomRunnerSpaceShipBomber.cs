/*
 * Limits the bomber's flight to _flyDistance past its start point.
 */
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RoomRunnerSpaceShipBomber : ItemRunnerSpaceShipBomber {
		[SerializeField] private float _flyDistance;

		protected override void OnNotify() {
			base.OnNotify();
			// Needs base.OnNotify first for _startPos and _mySpline: start 0.3, fly 20 and length
			// 100 give an end of 0.5.
			this._endPos = this._startPos + (this._flyDistance / this._mySpline.Length);
			this._endPos = Mathf.Clamp(_endPos, 0, 1);
		}
	}
}
