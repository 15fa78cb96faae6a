using UnityEngine;

/// <summary>
/// An item of a BaseEndlessScroll, told when it comes to the middle and when it leaves it.
/// </summary>
public class BaseScrollItem : MonoBehaviour
{
    public virtual void OnSelect()
    {
    }

    public virtual void OnDeselect()
    {
    }
}
