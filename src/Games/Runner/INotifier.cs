using System.Collections.Generic;

namespace Games.Runner
{
    /// <summary>
    /// Wakes its receivers.
    /// </summary>
    public interface INotifier
    {
        List<INotifiable> Recievers { get; }

        void NotifyRecievers();
    }
}
