/*
 * Base class for obstacle behaviours that react to their notifier and to game events. Notify
 * forwards to OnNotify, and while the object is enabled, the win, lose, start, pause and unpause
 * events call the matching virtual hooks that subclasses override.
 */
using Zenject;
using UnityEngine;

namespace Games.Runner
{
    public class RunnerObstacleNotifyReciever : MonoBehaviour, INotifiable
    {
        [Inject] protected RunnerBaseGameController _gameController;
        [Inject] protected RunnerPauseController _pauseController;

        protected virtual void OnNotify()
        {
        }

        protected virtual void OnWin ()
        {
        }

        protected virtual void OnLose()
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnUnpause()
        {
        }

        public void Notify()
        {
            OnNotify();
        }

        protected virtual void OnEnable()
        {
            // The events are bound to virtual methods, so the subclass overrides are what run;
            // OnDisable removes the same handlers, so a disabled obstacle receives no events.
            _gameController.OnWin += OnWin;
            _gameController.OnLose += OnLose;
            _gameController.OnStart += OnStart;
            _pauseController.OnPause += OnPause;
            _pauseController.OnUnpause += OnUnpause;
        }

        protected virtual void OnDisable()
        {
            _gameController.OnWin -= OnWin;
            _gameController.OnLose -= OnLose;
            _gameController.OnStart -= OnStart;
            _pauseController.OnPause -= OnPause;
            _pauseController.OnUnpause -= OnUnpause;
        }
    }
}
