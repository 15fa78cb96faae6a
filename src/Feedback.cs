using System;
using UnityEngine;

/// <summary>
/// Opens the mail client with a prefilled feedback mail that names the device it came from.
/// </summary>
public static class Feedback
{
    public static void OpenMailTemplate(string address, string subject, string body)
    {
        Application.OpenURL("mailto:" + address + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }

    public static string GetFeedbackSubject()
    {
        return "Feedback (" + Application.platform + ")";
    }

    public static string GetRateFeedbackSubject()
    {
        return "Rate feedback (" + Application.platform + ")";
    }

    public static string GetFeedbackBody(string userText = "")
    {
        return userText + "\n\n" + "Platform: " + Application.platform + "\nLanguage: " + Application.systemLanguage
            + "\nScreen: " + Screen.width + "x" + Screen.height;
    }
}
