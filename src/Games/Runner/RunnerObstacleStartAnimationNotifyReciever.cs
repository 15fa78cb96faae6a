/*
 * Plays the assigned Animation's default clip when the obstacle is notified.
 */
using UnityEngine;

namespace Games.Runner
{
    public class RunnerObstacleStartAnimationNotifyReciever : RunnerObstacleNotifyReciever
    {
        [SerializeField] private Animation _animation;
        protected override void OnNotify()
        {
            _animation.Play();
        }
    }
}
