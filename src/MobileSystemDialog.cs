/*
 * Wraps a title, body and button list into a native popup; Show builds it only on Android, adding
 * one action per button in list order, and does nothing on other platforms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileSystemDialog
{
	private string _titleText;
	private string _bodyText;

	List<MobileSystemDialogButton> _buttons = new List<MobileSystemDialogButton>();

	public MobileSystemDialog(string titleText, string bodyText, List<MobileSystemDialogButton> buttons)
	{
		_titleText = titleText;
		_bodyText = bodyText;
		_buttons = buttons;
	}
 
	public void Show()
	{
		// A null or empty button list logs an error and shows nothing, on every platform.
		if (_buttons == null || _buttons.Count == 0)
		{
			Debug.LogError("MobileSystemDialog _buttons.Count = 0");
			return;
		}        

        if (Application.platform == RuntimePlatform.Android)
        {
            MNPopup pop = new MNPopup(_titleText, _bodyText);
            foreach (MobileSystemDialogButton button in _buttons)
            {
                pop.AddAction(button.ButtonLabel, new MNPopup.MNPopupAction(button.Action));
            }
            pop.Show();
        }
    }
 
}

public class MobileSystemDialogButton
{
    public string ButtonLabel;
	Action _action;

	/// <summary>
	/// The action is optional; Action() skips a null one, so label-only buttons are valid.
	/// </summary>
	public MobileSystemDialogButton(string buttonLabel, Action action = null)
	{
		ButtonLabel = buttonLabel;
		_action = action;
	}

	public void Action()
	{
		if (_action != null)
		{
			_action();
		}
	}
}
