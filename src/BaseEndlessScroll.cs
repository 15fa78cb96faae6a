using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Endless carousel: the items sit on the _scrollPositions anchors and the one on the middle anchor
/// is selected. A horizontal swipe (touch or mouse) moves every item one anchor along; the items
/// beyond the anchors wait hidden and wrap in at the far end.
/// </summary>
public class BaseEndlessScroll<T> : MonoBehaviour where T : BaseScrollItem
{
    [SerializeField] protected List<Transform> _scrollPositions = new List<Transform>();
    [SerializeField] private float _moveTime = 0.2f;
    /// <summary>
    /// Share of the screen width a swipe must cover.
    /// </summary>
    [SerializeField] private float _swipeLength = 0.1f;
    /// <summary>
    /// Band of the screen height (0 bottom, 1 top) a swipe must start in, so two scrolls on one
    /// screen each take their own swipes.
    /// </summary>
    [SerializeField] private float _swipeAreaBottom = 0f;
    [SerializeField] private float _swipeAreaTop = 1f;

    protected List<T> _itemsInScroll = new List<T>();

    private int _selectedIndex = -1;
    private bool _isSwiping;
    private Vector2 _swipeStart;

    public event Action<T> OnSelectNewItem;

    public T CurrentlySelectedItem
    {
        get { return _selectedIndex < 0 ? null : _itemsInScroll[_selectedIndex]; }
    }

    public List<T> ItemsInScroll
    {
        get { return _itemsInScroll; }
    }

    protected virtual void Start()
    {
    }

    public virtual void Init()
    {
        Init(0);
    }

    /// <summary>
    /// Lays the items out around the selected one at once and raises OnSelectNewItem. An index of
    /// -1 (no matching item) starts on the first item.
    /// </summary>
    protected void Init(int selectedIndex)
    {
        Select(Mathf.Max(selectedIndex, 0), false);
    }

    private void Update()
    {
        int step = ReadSwipe();

        if (step != 0 && _selectedIndex >= 0)
        {
            Select((_selectedIndex + step + _itemsInScroll.Count) % _itemsInScroll.Count, true);
        }
    }

    /// <summary>
    /// A swipe to the left brings the next item to the middle (+1), a swipe to the right the
    /// previous one (-1); anything else gives 0.
    /// </summary>
    private int ReadSwipe()
    {
        Vector2 position;
        bool began, ended;
        TouchInput.Read(out position, out began, out ended);

        if (began)
        {
            float height = position.y / Screen.height;
            _isSwiping = height >= _swipeAreaBottom && height <= _swipeAreaTop;
            _swipeStart = position;
        }

        if (!ended || !_isSwiping)
        {
            return 0;
        }

        _isSwiping = false;
        float distance = position.x - _swipeStart.x;

        if (Mathf.Abs(distance) < Screen.width * _swipeLength)
        {
            return 0;
        }

        return distance < 0 ? 1 : -1;
    }

    private void Select(int index, bool animate)
    {
        T previous = CurrentlySelectedItem;
        _selectedIndex = index;
        int count = _itemsInScroll.Count;
        int middle = _scrollPositions.Count / 2;

        for (int i = 0; i < count; i++)
        {
            T item = _itemsInScroll[i];
            // The anchor this item goes to: the selected one to the middle, its neighbours beside
            // it, wrapping around the list; anchors past the last one mean hidden.
            int anchor = ((i - index) % count + count + middle) % count;
            DOTween.Kill(item.transform);

            if (anchor >= _scrollPositions.Count)
            {
                item.gameObject.SetActive(false);
                continue;
            }

            bool slide = animate && item.gameObject.activeSelf;
            item.transform.SetParent(_scrollPositions[anchor]);

            if (slide)
            {
                item.transform.DOLocalMove(Vector3.zero, _moveTime);
            }
            else
            {
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(true);
            }
        }

        // Selected after activation, since an item's OnEnable may reset its selected look.
        if (previous != null && previous != CurrentlySelectedItem)
        {
            previous.OnDeselect();
        }

        CurrentlySelectedItem.OnSelect();

        if (OnSelectNewItem != null)
        {
            OnSelectNewItem(CurrentlySelectedItem);
        }
    }
}
