using UnityEngine;

/// <summary>
/// The first touch, or the mouse when there is no touch, as the swipes read it.
/// </summary>
public static class TouchInput
{
    /// <summary>
    /// False when nothing touches the screen this frame; else where it is and whether it began or
    /// ended this frame.
    /// </summary>
    public static bool Read(out Vector2 position, out bool began, out bool ended)
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            position = touch.position;
            began = touch.phase == TouchPhase.Began;
            ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            return true;
        }

        position = Input.mousePosition;
        began = Input.GetMouseButtonDown(0);
        ended = Input.GetMouseButtonUp(0);
        return began || ended || Input.GetMouseButton(0);
    }
}
