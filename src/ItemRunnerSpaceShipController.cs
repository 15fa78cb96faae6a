/*
 * When started, waits 8 seconds and then eases this object's local height to 0.6 over one second.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class ItemRunnerSpaceShipController : Games.Runner.RunnerObstacleNotifyReciever {
	protected override void OnStart() {
		MoveToCamera();
	}

	private void MoveToCamera() {
		transform.DOLocalMoveY(0.6f, 1).SetDelay(8f).SetEase(Ease.InOutQuad);
	}
}
