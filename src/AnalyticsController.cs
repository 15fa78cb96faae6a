/*
 * Static helpers that send events to AppMetrica, either as a single name and value pair or as a
 * chain of steps nested inside each other.
 */
using System.Collections.Generic;

public class AnalyticsController
{
    public static void LogEvent(string categoryName, string parameterName, string parameterValue)
    {
        AppMetrica.Instance.ReportEvent(categoryName, new Dictionary<string, object>() { { parameterName, parameterValue } });
    }

    public static void LogEvent(string categoryName, string parameterName, float parameterValue)
    {
        AppMetrica.Instance.ReportEvent(categoryName, new Dictionary<string, object>() { { parameterName, parameterValue } });
    }

    /// <summary>
    /// The parameters are steps, each nested in the one before: "a", "b" report {"a": {"b": ""}}.
    /// </summary>
    public static void LogEventToAppMetrica(string message, List<string> parameters = null)
    {
        // A null or empty list sends the bare event name with no parameters.
        if (parameters.IsNullOrEmpty())
        {
            AppMetrica.Instance.ReportEvent(message);
            return;
        }

        object steps = string.Empty;
        // Builds from the innermost step outward, starting with an empty string as the leaf. For
        // "a", "b", "c": i=2 gives {"c": ""}, i=1 wraps it as {"b": {...}}, and i=0 wraps that
        // under "a". Because the list has at least one item here, the cast below always receives a
        // dictionary.
        for (int i = parameters.Count - 1; i >= 0; i--)
        {
            steps = new Dictionary<string, object>() { { parameters[i], steps } };
        }
        AppMetrica.Instance.ReportEvent(message, (Dictionary<string, object>)steps);
    }

    private void ExampleEvents()
    {
    }
}
