/*
 * Horizontal paged scroller. Dragging moves the scrollable object along local x, clamped between
 * -_scrollLenght and 0. On release, a DOTween move settles on a page at a multiple of _offset. A
 * fast swipe moves one page from the current index, while a slow release goes to the nearest page.
 * Virtual hooks let subclasses react to start, update and scroll events.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SoftClosingScroll : MonoBehaviour
{
	[SerializeField]
	protected Camera _camera;
	[SerializeField]
	protected tk2dCamera _TK2DCamera;
	[SerializeField]
	protected Transform _scrollableObject;
	[SerializeField]
	protected float _offset;

    [SerializeField]
    private int _elemsCount = 1;
    [SerializeField]
    private float _smoothScrollTime = 0.2f;
    [SerializeField]
    private float _scrollLenght;
    [SerializeField]
    private Ease _moveModel;

    /// <summary>
    /// Index of the page the content is on or moving to; MoveToPos updates it.
    /// </summary>
    protected int _currentID;
	
	/// <summary>
	/// Set once a drag moves past a threshold, and cleared only when a snap move completes.
	/// </summary>
	protected bool _isScrolling;
	
	private float _deltaPos;
	private Vector3 _startTouchPos;
	private Vector3 _currentTouchPos;
	private float _touchLenght;
	private float _timeOnTapBegin, _timeOnTapEnd;

    private Tween _tween;
    public bool IsScrollActive = true;
	/// <summary>
	/// Update calls whatever handler this returns each frame; it returns TouchInput.
	/// </summary>
	private Action InputMethod
	{
		get
		{
			return TouchInput;
		}
	}
	
	void Start()
	{
		OnStart();

        UnitStartPos();
	}

	protected virtual void OnStart()
	{

	}

    protected virtual void UnitStartPos()
    {
        // Takes the first index from where the content already sits. Example: x = -6 with _offset
        // 3 gives round(-2) = -2, and its absolute value is 2.
        _currentID = Mathf.Abs(Mathf.RoundToInt((_scrollableObject).transform.localPosition.x / _offset));
    }

    void Update()
	{
		OnUpdate();

        // When IsScrollActive is false, input is skipped, but OnUpdate still runs every frame.
        if (IsScrollActive)
        {
            InputMethod();
            OnUpdateIsScrollActive();
        }
	}

    private void TouchInput()
	{
		if (Input.touchCount > 0)
		{
			// Only the touch whose fingerId is 0 is handled; other fingers are ignored.
			if (Input.GetTouch(0).fingerId == 0)
			{
				Touch touch = Input.GetTouch(0);
				
				// Touch positions are turned into world units, so the 0.1 and 20 thresholds below
				// are in world units.
				_currentTouchPos = _camera.ScreenToWorldPoint(touch.position);
				
				switch(touch.phase)
				{
				case TouchPhase.Began:
					{
						OnScrollStart();
						break;
					}
				case TouchPhase.Moved:
					{
						OnScroll();
						break;
					}
				case TouchPhase.Ended:
					{
						OnScrollEnd();
						break;
					}
				}
			}
		}
	}

	private void MouseInput()
	{
        _currentTouchPos = _camera.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
            OnScrollStart();
		}
		
		if (Input.GetMouseButton(0))
		{
            OnScroll();
		}
		
		if (Input.GetMouseButtonUp(0))
		{
            OnScrollEnd();
		}
	}
    
    void OnScrollStart()
    {
        if (_tween != null)
        {
            // Kill(false) stops a running move without completing it, so its OnComplete hooks do
            // not fire for the interrupted move.
            _tween.Kill(false);
        }

        _startTouchPos = _currentTouchPos;
        // Stores the gap between finger and content, so the content follows the finger without
        // jumping to it.
        _deltaPos = _startTouchPos.x - (_scrollableObject).transform.localPosition.x;

        _timeOnTapBegin = Time.time;
    }

    void OnScroll()
    {
        // OnStartScroll fires once per drag, when the finger has moved more than 0.1 units from
        // where it started.
        if (!_isScrolling && Mathf.Abs(_startTouchPos.x - _currentTouchPos.x) > 0.1f)
        { 
            _isScrolling = true;
            OnStartScroll();
        }

        (_scrollableObject).transform.localPosition = new Vector3(Mathf.Clamp(_currentTouchPos.x - _deltaPos, -_scrollLenght, 0), (_scrollableObject).transform.localPosition.y, (_scrollableObject).transform.localPosition.z);
        if (_currentTouchPos.x - _deltaPos > 0 || _currentTouchPos.x - _deltaPos < _scrollLenght)
        {
            // Rebasing the gap on the clamped position means that, after dragging past an edge,
            // dragging back moves the content at once instead of first covering the overshoot.
            _deltaPos = _currentTouchPos.x - (_scrollableObject).transform.localPosition.x;
        }
    }

    void OnScrollEnd()
    {
        _deltaPos = 0;

        _timeOnTapEnd = Time.time;
        _touchLenght = Mathf.Abs(_currentTouchPos.x - _startTouchPos.x);

        int newPos = _currentID;

        // A swipe faster than 20 units per second moves exactly one page. Example: _currentID 2
        // and a leftward swipe of 3 units in 0.1 s gives 30 > 20, so newPos = 2 - (-1) = 3,
        // clamped to _elemsCount - 1.
        if (_touchLenght / (_timeOnTapEnd - _timeOnTapBegin) > 20.0f)
        {
            newPos = Mathf.Clamp(_currentID - (_currentTouchPos.x - _startTouchPos.x < 0 ? -1 : 1), 0, _elemsCount - 1);
        }
        else
        {
            // A slow release goes to the nearest multiple of _offset.
            newPos = Mathf.RoundToInt(_scrollableObject.localPosition.x / _offset);
        }

        MoveToPos(newPos, _smoothScrollTime);
    }

    public void MoveToPos(int newPos, float time, Action callback = null)
    {
        // The index changes right away, before the move finishes.
        _currentID = newPos;

        _tween = _scrollableObject.DOLocalMoveX(newPos * _offset, time)
            .SetEase(_moveModel)
            .OnComplete(() =>
            {
                // Clearing the flag before the hooks lets OnEndScroll and the callback see the
                // scroll as finished.
                _isScrolling = false;
                OnEndScroll();

                if (callback != null)
                {
                    callback();
                }
            });
    }

    /// <summary>
    /// Jumps straight to the page with no move animation, no hooks, and no change to _isScrolling.
    /// </summary>
    public void MoveToPos(int newPos)
    {
        _currentID = newPos;

        (_scrollableObject).transform.localPosition = new Vector3(newPos * _offset, (_scrollableObject).transform.localPosition.y, (_scrollableObject).transform.localPosition.z);
    }

    protected virtual void OnStartScroll()
    {
		
    }

    protected virtual void OnEndScroll()
    {
		
    }

    protected virtual void OnUpdate() 
    {
		
    }

    protected virtual void OnUpdateIsScrollActive() { }
}
