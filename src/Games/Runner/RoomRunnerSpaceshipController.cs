/*
 * Shows a spaceship on a moving obstacle by sliding it down from a hidden height when movement
 * starts and back up when it completes. The moving object is kept inactive outside that span.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RoomRunnerSpaceshipController : MovingObstacle {
		[SerializeField] private Transform _spaceship;
		[SerializeField] private float _showHeight = 0.6f;
		[SerializeField] private float _hideHeight = 5;
		private void Start() {
			this.movingObject.gameObject.SetActive(false);
		}
		
		protected override void OnMovementStarted() {
			this.movingObject.gameObject.SetActive(true);
			// Snaps to the hide height first, so each start tweens down over 0.5 s from the same
			// place.
			this._spaceship.localPosition = Vector3.up * this._hideHeight;
			this._spaceship.DOLocalMoveY(this._showHeight, 0.5f).SetEase(Ease.InOutCubic);
			base.OnMovementStarted();
		}
		protected override void OnMovementComplete() {
			this._spaceship.DOLocalMoveY(this._hideHeight, 0.5f).SetEase(Ease.InOutCubic).OnComplete(() => {
				this.movingObject.gameObject.SetActive(false);
			});
		}
	}
}
