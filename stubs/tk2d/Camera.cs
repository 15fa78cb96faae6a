// Stand-in for 2D Toolkit cameras: screen extents from UnityEngine.Screen at 100 pixels a world unit, resolution override, anchors.
using System;
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    private tk2dCameraResolutionOverride _resolutionOverride;

    /// <summary>The visible world rectangle, centred on the camera.</summary>
    public Rect ScreenExtents
    {
        get
        {
            float width = Screen.width / 100f;
            float height = Screen.height / 100f;
            Vector3 position = transform.position;
            return new Rect(position.x - width / 2f, position.y - height / 2f, width, height);
        }
    }

    public tk2dCameraResolutionOverride CurrentResolutionOverride
    {
        get { return _resolutionOverride ?? (_resolutionOverride = new tk2dCameraResolutionOverride()); }
    }
}

[Serializable]
public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode
    {
        None = 0,
        FitWidth = 1,
        FitHeight = 2,
        FitVisible = 3,
        StretchToFit = 4,
        ClosestMultipleOfTwo = 5,
        PixelPerfect = 6,
        Fill = 7
    }

    public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera { get; set; }
}

public class tk2dUICamera : MonoBehaviour
{
}
