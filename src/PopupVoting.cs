/*
 * Drives the rating popup. Pressing a star shows the matching filled star. Three or fewer stars
 * switch the animation to a feedback form with a send button, while four or five stars check
 * connectivity and then open the store rating. Sending feedback or rating marks the vote as done
 * in VotePopupRequestChecker and closes the popup 0.1 seconds later. Closing without doing either
 * asks for confirmation through a system dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using SmartLocalization;


public class PopupVoting : PopupScreenWindowWithCloseConfirmation
{
    [Inject]
    private PopupManager _popupManager;

    [Inject]
    private VotePopupRequestChecker _voteRequestChecker;

    [SerializeField]
    private PopupVotingAnimation _popupAnim;

    [SerializeField]
    private tk2dUITextInput input;

    [SerializeField]
    private List<GameObject> filledStars;

    [SerializeField]
    private List<tk2dUIItem> stars;

    private Action _closeCallback;

    private int starsCount;

    private bool userVotingSuccess;

    /// <summary>
    /// Filled by Zenject method injection. The stored action runs after the popup hides.
    /// </summary>
    [Inject]
    void SetCloseCallback(Action callback)
    {
        _closeCallback = callback;
    }

    public override void AskToClosePopup(Action OnSuccess, Action OnFailed)
    {
        // After a successful vote the popup closes without asking. Otherwise the dialog's
        // YesButton text is bound to OnSuccess and its NoButton text to OnFailed.
        if (userVotingSuccess)
        {
            if (OnSuccess != null) OnSuccess();
        }
        else
        {
            MobileSystemDialog dialog = new MobileSystemDialog(LanguageManager.Instance.GetTextValue("Common.Allert.Attention"), LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning"),
        new List<MobileSystemDialogButton>() { new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning.YesButton"), OnSuccess),
                                            new MobileSystemDialogButton(LanguageManager.Instance.GetTextValue("Popup.Rate.CloseWarning.NoButton"), OnFailed)
                                                });
            dialog.Show();
        }
    }

    protected override void OnHide(System.Action callback)
    {
        // The stored close callback runs before the caller's callback, and both run inside the
        // callback handed to the base hide.
        base.OnHide(()=> {
            if (_closeCallback != null)
            {
                _closeCallback();
            }

            if (callback != null)
            {
                callback();
            }
        });
    }

    void CloseButtonPressed()
    {
    }

    void OnVotingTextChanged(tk2dUITextInput inputChanged)
    {
        // The subscribed field is read rather than the event argument. Empty text shows the
        // disabled send button.
        if (string.IsNullOrEmpty(input.Text))
        {
            _popupAnim.HideSendButton();
        }
        else
        {
            _popupAnim.ShowSendButton();
        }
    }

    void SendButtonPressed()
    {
        // OpenMail runs only if the connection check passes.
        InternetConnection.CheckConnection(OpenMail, null, InternetConnection.LostInternetMessage.transition);
    }

    void OpenMail()
    {
        userVotingSuccess = true;
        _voteRequestChecker.VoteRequestSuccess = true;
        MailTransition();

        // RealHide is invoked by name, so renaming that method would silently stop the popup from
        // closing.
        Invoke("RealHide", 0.1f);
    }

    void MailTransition()
    {
        Feedback.OpenMailTemplate("feedback@studio.example", Feedback.GetRateFeedbackSubject(), Feedback.GetFeedbackBody(input.Text));
    }

    void StarPressed(tk2dUIItem item)
    {
        // IndexOf returns 0 for the first star, so starsCount runs from 1 up to the number of
        // stars. An item that is not in the list gives 0.
        starsCount = stars.IndexOf(item) + 1;
        AnalyticsController.LogEventToAppMetrica("Vote", new List<string>() { starsCount.ToString() + "_smile" });

        // Only the filled star at index starsCount - 1 stays active. For example, pressing the
        // third star activates filledStars[2] and deactivates every other filled star.
        for(int i = 0; i < filledStars.Count; i++)
        {
            if (filledStars[i].activeSelf != (i == starsCount - 1))
            {
                filledStars[i].SetActive(i == starsCount - 1);
            }
        }

        // Low ratings lead to the feedback form. Four or more stars call VotingTransition 0.2
        // seconds after the connection check passes.
        if (starsCount <= 3)
        {
            _popupAnim.TransitToFeedback();
        }
        else
        {
            InternetConnection.CheckConnection(() => Invoke("VotingTransition", 0.2f), null, InternetConnection.LostInternetMessage.transition);
        }
    }

    void VotingTransition()
    {
        userVotingSuccess = true;
        _voteRequestChecker.VoteRequestSuccess = true;
        RateController.Instance.RateNow();
        Invoke("RealHide", 0.1f);
    }

    void RealHide()
    {
        _popupManager.ClosePopup(null);
    }

    /// <summary>
    /// Each enable resets the filled stars and subscribes the handlers. OnDisable removes the same
    /// handlers, so they are never attached twice.
    /// </summary>
    void OnEnable()
    {
        filledStars.ForEach(star => star.SetActive(false));
        input.OnTextChange += OnVotingTextChanged;
        stars.ForEach(star => star.OnClickUIItem += StarPressed);
    }

    void OnDisable()
    {
        input.OnTextChange -= OnVotingTextChanged;
        stars.ForEach(star => star.OnClickUIItem -= StarPressed);
    }
}
