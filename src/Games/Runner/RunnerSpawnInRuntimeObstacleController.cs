/*
 * Base class for obstacles that come from a pool at runtime. Like the notify receiver, it forwards
 * Notify to OnNotify and, while enabled, binds virtual hooks to the game and pause events. On
 * disable it unbinds those events and, if a pool was set, hands itself back to that pool.
 */
using UnityEngine;
using Zenject;

namespace Games.Runner
{
    public class RunnerSpawnInRuntimeObstacleController : MonoBehaviour, INotifiable
    {
        [Inject] protected RunnerBaseGameController _gameController;
        [Inject] protected RunnerPauseController _pauseController;

        private GenericPool<RunnerSpawnInRuntimeObstacleController> _pool;

        /// <summary>
        /// When no pool is set, disabling the object only unbinds the events.
        /// </summary>
        public GenericPool<RunnerSpawnInRuntimeObstacleController> Pool { set { _pool = value; } }
        
        public void Notify()
        {
            OnNotify();
        }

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
        
        void Release()
        {
            if (_pool != null)
            {
                _pool.ReleaseObject(this);
            }
        }

        void OnEnable()
        {
            _gameController.OnWin += OnWin;
            _gameController.OnLose += OnLose;
            _gameController.OnStart += OnStart;
            _pauseController.OnPause += OnPause;
            _pauseController.OnUnpause += OnUnpause;
        }

        void OnDisable()
        {
            _gameController.OnWin -= OnWin;
            _gameController.OnLose -= OnLose;
            _gameController.OnStart -= OnStart;
            _pauseController.OnPause -= OnPause;
            _pauseController.OnUnpause -= OnUnpause;
            // Release runs after the handlers are removed, so a pooled object holds no event
            // subscriptions while it waits to be reused.
            Release();
        }
    }
}
