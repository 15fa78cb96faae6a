// Stand-in for Yandex AppMetrica (the analytics service): each reported event is kept in a list and printed.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public interface IYandexAppMetrica
{
    void ReportEvent(string message);

    void ReportEvent(string message, IDictionary<string, object> parameters);
}

public static class AppMetrica
{
    /// <summary>The reported events, each its message and its parameters as JSON ("{}" when none).</summary>
    public static readonly List<string> Events = new List<string>();

    private static readonly IYandexAppMetrica Service = new Recorder();

    static AppMetrica()
    {
        StandIn.Engine.Resetting += () => Events.Clear();
    }

    public static IYandexAppMetrica Instance
    {
        get { return Service; }
    }

    private class Recorder : IYandexAppMetrica
    {
        public void ReportEvent(string message)
        {
            ReportEvent(message, new Dictionary<string, object>());
        }

        public void ReportEvent(string message, IDictionary<string, object> parameters)
        {
            string reported = message + " " + JsonConvert.SerializeObject(parameters ?? new Dictionary<string, object>());
            Events.Add(reported);
            Debug.Log("AppMetrica: " + reported);
        }
    }
}
