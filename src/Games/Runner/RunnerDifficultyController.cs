/*
 * Raises a difficulty level by one each time a set amount of unpaused time passes, staying between
 * start and max. Init must be called to start the timer.
 */
using System.Collections;
using UnityEngine;
using Zenject;

namespace Games.Runner {
	public class RunnerDifficultyController : MonoBehaviour {
		[Inject] private RunnerPauseController _pauseController;

		private float _difficultyChangeTime;
		private int _startDifficulty;
		private int _currentDifficulty = 0;
		private int _maxDifficulty;

		public int CurrentDifficulty {
			get { return this._currentDifficulty; }
		}

		public void Init(int startDifficulty, int maxDifficulty, float difficultyChangeTime) {
			this._difficultyChangeTime = difficultyChangeTime;
			this._startDifficulty = startDifficulty;
			this._maxDifficulty = maxDifficulty;
			this._currentDifficulty = _startDifficulty;
			StartCoroutine("DifficultyTimer");
		}

		private IEnumerator DifficultyTimer() {
			float curTimer = 0;
			while (true) {
				yield return new WaitForEndOfFrame();
				// Time spent paused is not counted.
				if (!this._pauseController.PauseSatus) {
					curTimer += Time.deltaTime;
					// The timer resets to zero, dropping any overshoot: with start 1, max 3 and 30
					// s, difficulty becomes 2 at 30 s and 3 at 60 s, then stays there.
					if (curTimer >= _difficultyChangeTime) {
						curTimer = 0;
						this._currentDifficulty =
							Mathf.Clamp(_currentDifficulty + 1, this._startDifficulty, this._maxDifficulty);
					}
				}
			}
		}
	}
}
