/*
 * When pressed, checks the internet connection and, only on success, logs a message and passes a
 * URL to Application.OpenURL.
 */
using UnityEngine;

public class PublisherButton : AbstractButton
{
    protected override void ButtonAction()
    {
        InternetConnection.CheckConnection(InternetSuccesses, null, InternetConnection.LostInternetMessage.transition);
    }

    protected void InternetSuccesses()
    {
        "Переход по ссылке на издателя".LogEditor(Color.green);
        Application.OpenURL(string.Empty);
    }
}
