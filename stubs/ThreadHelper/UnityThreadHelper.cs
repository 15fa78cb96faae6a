// Stand-in for UnityThreadHelper: actions dispatched to the main thread run on the next frame, after the scripts' Update.
using System;
using System.Collections.Generic;

public static class UnityThreadHelper
{
    private static readonly UnityThreadDispatcher MainDispatcher = new UnityThreadDispatcher();

    public static UnityThreadDispatcher Dispatcher
    {
        get { return MainDispatcher; }
    }

    /// <summary>
    /// Empty here, because the dispatcher already exists from the static field; the real helper
    /// creates its helper object on this call, which is why it is made from the main thread there.
    /// </summary>
    public static void EnsureHelper()
    {
    }
}

public class UnityThreadDispatcher
{
    private readonly object _lock = new object();
    private List<Action> _queue = new List<Action>();

    internal UnityThreadDispatcher()
    {
        StandIn.Engine.Updated += Run;
        StandIn.Engine.Resetting += () =>
        {
            lock (_lock)
            {
                _queue.Clear();
            }
        };
    }

    public void Dispatch(Action action)
    {
        lock (_lock)
        {
            _queue.Add(action);
        }
    }

    private void Run()
    {
        List<Action> actions;
        lock (_lock)
        {
            actions = _queue;
            _queue = new List<Action>();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
