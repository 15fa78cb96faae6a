using UnityEngine;

/// <summary>
/// Turns the tk2dUIItem's press, click and release into Presed, Action and Released while enabled.
/// </summary>
public abstract class AbstractToucheObject : MonoBehaviour
{
    private tk2dUIItem _uiItem;

    protected Collider Collider { get; private set; }

    protected virtual void Awake()
    {
        _uiItem = GetComponent<tk2dUIItem>();
        Collider = GetComponent<Collider>();
    }

    protected virtual void OnEnable()
    {
        _uiItem.OnDown += Presed;
        _uiItem.OnClick += Action;
        _uiItem.OnRelease += Released;
    }

    protected virtual void OnDisable()
    {
        _uiItem.OnDown -= Presed;
        _uiItem.OnClick -= Action;
        _uiItem.OnRelease -= Released;
    }

    protected abstract void Presed();

    protected abstract void Action();

    protected abstract void Released();
}
