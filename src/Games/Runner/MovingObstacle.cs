/*
 * Moves an obstacle along its chunk's road spline once the player trips its notifier. OnNotify
 * records where the object sits on the spline and how far it is offset from it, then MoveObject
 * tweens the spline parameter in the fixed update and places and orients the object from the
 * spline at each step. Pause, win and lose stop the tween, and unpause resumes it.
 */
using DG.Tweening;
using UnityEngine;

namespace Games.Runner
{
    public class MovingObstacle : RunnerObstacleNotifyReciever
    {
        RunnerChunk _chunk;
        [SerializeField] protected Transform movingObject;
        [SerializeField] private float speed;
        [SerializeField] private float _maximumDistance;
        protected Vector3 _offset;
        /// <summary>
        /// Spline parameter of the point nearest the object, which is also the tween's start value.
        /// </summary>
        private float _currentPos;
        Tweener movingObstaceTweener;
        protected override void OnNotify()
        {
            _chunk = GetComponentInParent<RunnerChunk>();
            Spline spline = _chunk.Road.RoadSpline;
            // _chunk and _currentPos are set only here, so no tween exists before the first
            // notify; the null checks in OnPause and OnUnpause cover that case.
            _currentPos = spline.GetClosestPointParam(movingObject.transform.position);
            // The offset stays in world space and is not rotated with the spline, so the object
            // keeps the same world offset while its rotation follows the road.
            _offset = movingObject.position - spline.GetPositionOnSpline(_currentPos);
            OnMovementStarted();
        }

        protected override void OnPause()
        {
            if (movingObstaceTweener != null && movingObstaceTweener.IsPlaying())
            {
                movingObstaceTweener.Pause();
            }
        }

        protected override void OnUnpause()
        {
            if (movingObstaceTweener != null && !movingObstaceTweener.IsPlaying())
            {
                movingObstaceTweener.Play();
            }
        }

        protected override void OnWin()
        {
            OnPause();
        }

        protected override void OnLose()
        {
            OnPause();
        }

        protected virtual void OnMovementStarted()
        {
            MoveObject();
        }

        protected virtual void OnMovementComplete()
        {

        }

        protected virtual void MoveObject()
        {
            // Distance and speed are both divided by the spline length to match the parameter
            // scale. Example: with length 200, _maximumDistance 20, speed 10 and _currentPos 0.5,
            // the target is 0.5 - 20/200 = 0.4 and the rate is 0.05 per second, about 2 seconds of
            // travel; a negative speed flips the direction.
            if (_maximumDistance > 0)
            {
                movingObstaceTweener = DOTween.To(() => { return _currentPos; },
                (pNewValue) =>
                {
                    movingObject.position = _chunk.Road.RoadSpline.GetPositionOnSpline(pNewValue) + _offset;
                    movingObject.rotation = _chunk.Road.RoadSpline.GetOrientationOnSpline(pNewValue);
                }, _currentPos - Mathf.Sign(speed) * _maximumDistance / _chunk.Road.RoadSpline.Length, speed / _chunk.Road.RoadSpline.Length).SetSpeedBased().SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(OnMovementComplete);
            }
            else
            {
                // With no maximum distance, the object runs to parameter 0.
                movingObstaceTweener = DOTween.To(() => { return _currentPos; },
                (pNewValue) =>
                {
                    movingObject.position = _chunk.Road.RoadSpline.GetPositionOnSpline(pNewValue) + _offset;
                    movingObject.rotation = _chunk.Road.RoadSpline.GetOrientationOnSpline(pNewValue);
                }, 0, speed / _chunk.Road.RoadSpline.Length).SetSpeedBased().SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).OnComplete(OnMovementComplete);
            }
            
        }
    }
}
