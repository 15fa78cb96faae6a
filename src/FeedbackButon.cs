/*
 * Button that checks the internet connection and, only if it succeeds, opens a mail template
 * filled in with the feedback subject and body.
 */
using UnityEngine;

public class FeedbackButon : AbstractButton
{
	protected override void ButtonAction()
	{
		InternetConnection.CheckConnection(InternetSuccesses, null, InternetConnection.LostInternetMessage.transition);
	}
	
	private void InternetSuccesses()
	{
		Transition();
	}
	
	private void Transition()
	{
		Feedback.OpenMailTemplate("support@studio.example", Feedback.GetFeedbackSubject(), Feedback.GetFeedbackBody());
	}
}
