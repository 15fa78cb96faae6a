/*
 * Button that shows a localized confirmation dialog. Confirming sets the level back to the start
 * number and, half a second later, closes an open popup through PopupManager. Declining does
 * nothing.
 */
using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ResetProgressButton : AbstractButton
{
	[Inject]
	private PopupManager _popupManager;

	protected override void ButtonAction()
	{
		string title = LanguageManager.Instance.GetTextValue("Common.Allert.Attention");
		string message = LanguageManager.Instance.GetTextValue("Common.Allert.ResetProgress.Body");
		List<MobileSystemDialogButton> buttons = new List<MobileSystemDialogButton>
		{
			new MobileSystemDialogButton(
				LanguageManager.Instance.GetTextValue("Common.Allert.ResetProgress.Yes"),
				ResetProgressRequestSuccess
			),
			new MobileSystemDialogButton(
				LanguageManager.Instance.GetTextValue("Common.Allert.ResetProgress.No"),
				ResetProgressRequestFailed
			)
		};

		MobileSystemDialog dialog = new MobileSystemDialog(title, message, buttons);
		dialog.Show();
	}

	private void ResetProgressRequestSuccess()
	{
		GameSettings.ResetLevel();
		// Invoke finds HidePopup by its name as a string, so renaming that method would quietly
		// stop the delayed close.
		Invoke("HidePopup", 0.5f);
	}

	private void HidePopup()
	{
		// Only closes a popup if one is open, so nothing happens if it was already dismissed.
		if (_popupManager.IsAnyPopupsOpened)
		{
			_popupManager.ClosePopup();
		}
	}

	private void ResetProgressRequestFailed()
	{
		
	}
}
