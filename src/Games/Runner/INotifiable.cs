namespace Games.Runner
{
    /// <summary>
    /// Woken by an INotifier when the player reaches its trigger.
    /// </summary>
    public interface INotifiable
    {
        void Notify();
    }
}
