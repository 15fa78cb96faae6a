/*
 * Spawn-service subitem that forwards Notify to a virtual OnNotify hook for subclasses.
 */
namespace Games.Runner
{
    public class RunnerSimpleObstacleController : RunnerSpawnServiceSubitem, INotifiable
    {
        protected virtual void OnNotify()
        {
        }

        public void Notify()
        {
            OnNotify();
        }
    }
}
