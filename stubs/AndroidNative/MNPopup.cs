// Stand-in for Android Native's MNPopup: the shown dialog is printed and stays open until the host answers a button.
using System.Collections.Generic;
using UnityEngine;

public class MNPopup
{
    public delegate void MNPopupAction();

    private readonly List<string> _buttons = new List<string>();
    private readonly List<MNPopupAction> _actions = new List<MNPopupAction>();

    public MNPopup(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public string Title { get; private set; }

    public string Message { get; private set; }

    public IReadOnlyList<string> Buttons
    {
        get { return _buttons; }
    }

    public void AddAction(string title, MNPopupAction callback)
    {
        _buttons.Add(title);
        _actions.Add(callback);
    }

    public void Show()
    {
        StandIn.Dialogs.Open = this;
        Debug.Log(string.Format("Dialog \"{0}\": {1} [{2}]", Title, Message, string.Join(" | ", _buttons)));
    }

    internal void Press(int index)
    {
        _actions[index]?.Invoke();
    }
}

namespace StandIn
{
    /// <summary>Host side of the native dialogs.</summary>
    public static class Dialogs
    {
        static Dialogs()
        {
            Engine.Resetting += () => Open = null;
        }

        /// <summary>The dialog on screen, or null.</summary>
        public static MNPopup Open { get; internal set; }

        /// <summary>Presses a button (0 = first added) of the open dialog, which closes it.</summary>
        public static void Answer(int buttonIndex)
        {
            MNPopup popup = Open;
            if (popup == null || buttonIndex < 0 || buttonIndex >= popup.Buttons.Count)
            {
                throw new System.InvalidOperationException("No open dialog with button " + buttonIndex);
            }
            Open = null;
            popup.Press(buttonIndex);
        }
    }
}
