/// <summary>
/// A modal popup dims the screen behind it through the popup camera; a window does not.
/// </summary>
public enum PopupType
{
    Modal,
    Window
}
