/*
 * Runs a flying ship obstacle that, once notified, appears above the road spline, keeps a fixed
 * distance ahead of the character and drops bombs into lanes at set spline intervals. OnNotify
 * sets up the spline and the drop schedule and shows the ship. FixedUpdate then moves the ship
 * each physics step and calls DropBombAnimation whenever the next drop point is passed. Pause and
 * unpause only toggle the movement flag, and once the end parameter is reached the ship hides and
 * stops for good.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class ItemRunnerSpaceShipBomber : RunnerObstacleNotifyReciever {
		[Inject] protected IRunnerCharacterController _character;
		[Inject(Id = "BombPoolController")] private RunnerObstaclePoolController _bombPool;

		[SerializeField] private float _startChillDistance = 5;
		[SerializeField] private Transform _spaceShipGeometry;
		[SerializeField] protected float _distanceToPlayer;
		[SerializeField] private float _endChillDistance = 5;
		protected float _distanceToPlayerNormalized;
		[SerializeField] protected float _dropBombDistance;
		[SerializeField] protected Transform _bombPrefab;
		[SerializeField] private Transform _bombLight;
		private ParticleSystem _bombLightning;

		private Vector3 _hiddenPos = new Vector3(0, 2, 0);
		private Vector3 _showPos = new Vector3(0, 0.6f, 0);
		protected Spline _mySpline;
		private bool _movementStarted;
		private bool _movementComplete;
		/// <summary>
		/// Normalized end of the flight; it stays 1 unless a subclass narrows it.
		/// </summary>
		protected float _endPos = 1;
		protected float _startPos = 0;
		private float _currentPos = 0;
		private float _nextDropPoint = 0;
		private float _chillDistanceParam = 0;


		protected override void OnNotify() {
			Debug.Log("start alien invasion");

			this._movementComplete = false;
			_mySpline = GetComponentInParent<RunnerChunk>().Road.RoadSpline;

			// Spline parameters run from 0 to 1, so distances are divided by the spline length:
			// with length 100 and _distanceToPlayer 10, the start sits 0.1 past the character's
			// closest point.
			this._startPos = _mySpline.GetClosestPointParam(_character.Position, 5, 0, 1, 0.01f) +
			                 _distanceToPlayer / _mySpline.Length;
			this._currentPos = _startPos;
			// The first drop waits for the start chill plus one drop interval: with length 100,
			// chill 5 and drop distance 10, it comes 0.15 after the start.
			_nextDropPoint = _currentPos + _startChillDistance / _mySpline.Length + _dropBombDistance / _mySpline.Length;
			_chillDistanceParam = _endChillDistance / _mySpline.Length;
			this._distanceToPlayerNormalized = _mySpline.ConvertDistanceToNormalizedParameter(_distanceToPlayer);
			ShowUFO();
			StartMovement();
		}

		protected override void OnPause() {
			StopMovement();
		}

		protected override void OnUnpause() {
			StartMovement();
		}

		private void StartMovement() {
			_movementStarted = true;
		}

		private void StopMovement() {
			_movementStarted = false;
		}

		protected void ShowUFO() {
			// Snaps to the hidden offset before activating, so every 0.25 s descent starts from
			// the same height.
			_spaceShipGeometry.localPosition = _hiddenPos;
			_spaceShipGeometry.gameObject.SetActive(true);
			_spaceShipGeometry.DOLocalMove(this._showPos, 0.25f).SetEase(Ease.OutCubic);
		}


		protected void HideUFO() {
			_spaceShipGeometry.localPosition = _showPos;
			// The geometry is deactivated only when the 0.5 s rise finishes.
			_spaceShipGeometry.DOLocalMove(_hiddenPos, 0.5f).OnComplete(() => { _spaceShipGeometry.gameObject.SetActive(false); }).SetEase(Ease.InCubic);
		}

		protected void DropBombAnimation(float splinePos) {
			// Two bombs with a 65% chance, otherwise one.
			int bombCount = UnityEngine.Random.Range(0f, 1f) < 0.65f ? 2 : 1;
			List<RunnerSpawnInRuntimeObstacleController> container = new List<RunnerSpawnInRuntimeObstacleController>();
			for (int i = 0; i < bombCount; i++) {
				container.Add(_bombPool.GetItem());
			}

			// The first bomb always lands in the character's current lane; a second takes one of
			// the lanes -1, 0 or 1 not yet used.
			List<int> bombLinePositions = new List<int>();
			bombLinePositions.Add(_character.CurrentLine);
			List<int> searchList = new List<int>() {-1, 0, 1};
			while (bombLinePositions.Count < bombCount) {
				bombLinePositions.Add(searchList
					.FindAll(obj => !bombLinePositions.Contains(obj)).GetRandomItem());
			}

			// Each lane index shifts the spline point sideways along the spline's right vector by
			// that many lane widths, so -1 is one width to the left.
			List<Vector3> positions = bombLinePositions.Select(obj =>
				_mySpline.GetPositionOnSpline(splinePos) + _mySpline.GetOrientationOnSpline(splinePos) * Vector3.right *
				obj * _character.LineWight).ToList();
			for (int i = 0; i < container.Count; i++) {
				container[i].transform.SetParent(_mySpline.transform);
				container[i].transform.position = positions[i];
				BombLightning(container[i].transform.position);
				container[i].transform.rotation = _mySpline.GetOrientationOnSpline(splinePos);
				// Bombs start at zero scale and grow to full size over 0.2 seconds, and Pool hands
				// each bomb the pool it was taken from.
				container[i].transform.localScale = Vector3.zero;
				container[i].transform.DOScale(Vector3.one, 0.2f);
				container[i].Pool = _bombPool.Pool;
				
			}
		}

		private void BombLightning(Vector3 position) {
			// Each call instantiates a new copy of the light prefab, and _bombLightning keeps only
			// the latest one.
			var go = Instantiate(_bombLight.gameObject);
			_bombLightning = go.GetComponent<ParticleSystem>();

			_bombLightning.transform.position = position;
			_bombLightning.Play();
		}

		protected virtual void FixedUpdate() {
			if (!_movementStarted) return;
			if (_movementComplete) return;
			// Position follows the character's normalized progress plus a fixed offset, clamped to
			// 0..1, rather than advancing from _startPos.
			float splineParam = _character.DistanceTraveledNormalizedParam + _distanceToPlayerNormalized;
			splineParam = Mathf.Clamp(splineParam, 0, 1);
			this._currentPos = splineParam;
			transform.position = _mySpline.GetPositionOnSpline(this._currentPos);
			transform.rotation =
				_mySpline.GetOrientationOnSpline(this._currentPos);

			// Marking the run complete also stops later unpauses from moving the ship again.
			if (splineParam >= _endPos) {
				_movementComplete = true;
				HideUFO();
			}

			if (this._currentPos >= _nextDropPoint) {
				_nextDropPoint += _dropBombDistance / _mySpline.Length;
				// The point is advanced before the check, so a bomb drops only if the following
				// drop point still lies before the end chill zone: with length 100, drop 10, end
				// chill 5 and _endPos 1, crossing 0.85 moves the next point to 0.95, which is not
				// below 0.95, so no bomb falls.
				if (_nextDropPoint < _endPos - _endChillDistance / _mySpline.Length) {
					DropBombAnimation(_currentPos);
				}
			}
		}
	}
}
