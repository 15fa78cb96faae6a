/*
 * Button that asks for confirmation before quitting. It shows a localized system dialog: Yes quits
 * the application and No clears the shown flag. While the flag is set, further presses show no
 * second dialog. RequestCloseApp lets other code start the same path.
 */
using UnityEngine;

using SmartLocalization;
using System.Collections.Generic;

public class CloseAppButton : AbstractButton
{
	private bool _isShowed = false;

	/// <summary>
	/// A new dialog is built on every access, so its text comes from the language active when it is
	/// shown.
	/// </summary>
	private MobileSystemDialog CloseAppDialog
	{
		get
		{
			string title = LanguageManager.Instance.GetTextValue("Common.Allert.Attention");
			string message = LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.Body");
			List<MobileSystemDialogButton> buttons = new List<MobileSystemDialogButton>
			{
				new MobileSystemDialogButton(
					LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.Yes"),
					CloseApp
				),
				new MobileSystemDialogButton(
					LanguageManager.Instance.GetTextValue("Common.Allert.CloseApp.No"),
					ClosePopup
				)
			};

			return new MobileSystemDialog(title, message, buttons);
		}
	}

	public void RequestCloseApp()
	{
		ButtonAction();
	}

	protected override void ButtonAction()
	{
		if (!_isShowed)
		{
			_isShowed = true;
			CloseAppDialog.Show();
		}
	}

	private void CloseApp()
	{
		Application.Quit();
	}

	private void ClosePopup()
	{
		_isShowed = false;
	}
}
