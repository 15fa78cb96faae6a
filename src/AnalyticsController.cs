using System.Collections.Generic;

public class AnalyticsController
{
    public static void LogEvent(string categoryName, string parameterName, string parameterValue)
    {
    }

    public static void LogEvent(string categoryName, string parameterName, float parameterValue)
    {
    }

    public static void LogEventToAppMetrica(string message, List<string> parameters = null)
    {
    }

    private void ExampleEvents()
    {
    }
}
