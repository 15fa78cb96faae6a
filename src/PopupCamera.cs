/*
 * Exposes the popup's Unity, tk2d and tk2d UI cameras and controls a dimming dummy sprite behind
 * popups. ShowDummy fades the sprite to dummyAlpha and turns on a blocking collider when the fade
 * starts. HideDummy fades the sprite to zero and turns the collider off only when that fade
 * completes. Both kill a fade that is still playing, so the latest call wins.
 */
using DG.Tweening;
using UnityEngine;

public class PopupCamera : MonoBehaviour
{
    [Header("Camera"), SerializeField] private new Camera camera;
    [SerializeField] private tk2dCamera tk2dCamera;
    [SerializeField] private tk2dUICamera tk2dUiCamera;
    
    [SerializeField] private tk2dBaseSprite dummySprite;
    [Header("Dummy")]
    [SerializeField, Space(10)] private float dummyAlpha = .7f;
    [SerializeField] private float dummyShowTime = .2f;
    [SerializeField] private float dummyHideTime = .1f;
    [SerializeField] private Collider dummyCollider;
    private Tween dummyTween;

    public Camera Camera
    {
        get { return camera; }
    }

    public tk2dCamera Tk2dCamera
    {
        get { return tk2dCamera; }
    }

    public tk2dUICamera Tk2dUiCamera
    {
        get { return tk2dUiCamera; }
    }

    /// <summary>
    /// Forwards to the global tk2dUIManager, so this affects all tk2d UI input, not just this
    /// camera.
    /// </summary>
    public bool InputEnabled
    {
        get { return tk2dUIManager.Instance.InputEnabled; }
        set { tk2dUIManager.Instance.InputEnabled = value; }
    }

    public bool BlockColliderEnabled
    {
        get { return dummyCollider.enabled; }
        set { dummyCollider.enabled = value; }
    }
    
    public virtual void ShowDummy()
    {
        if (dummyTween != null && dummyTween.IsPlaying())
        {
            dummyTween.Kill();
        }

        // The collider turns on at the start of the fade, so input behind the popup is blocked
        // from the first frame.
        dummyTween = dummySprite.SetAlpha(dummyAlpha, dummyShowTime).OnStart(() =>
        {
            BlockColliderEnabled = true;
        }).OnComplete(() =>
        {
            // Cleared on completion so the next call finds nothing to kill.
            dummyTween = null;
        });
    }
    
    public virtual void HideDummy()
    {
        if (dummyTween != null && dummyTween.IsPlaying())
        {
            dummyTween.Kill();
        }

        // The collider stays on until the fade to zero ends, 0.1 s by default, so input stays
        // blocked during the fade.
        dummyTween = dummySprite.SetAlpha(0, dummyHideTime).OnComplete(() =>
        {
            dummyTween = null;
            BlockColliderEnabled = false;
        });
    }
}
