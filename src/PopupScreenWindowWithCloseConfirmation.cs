/*
 * Window popup with a virtual hook for confirming before close; subclasses override it, and the
 * base body invokes neither action.
 */
using System;

public class PopupScreenWindowWithCloseConfirmation : PopupScreenWindow
{
    public virtual void AskToClosePopup(Action OnSuccess, Action OnFailed)
    {
    }
}
