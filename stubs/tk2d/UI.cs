// Stand-in for 2D Toolkit UI: the manager's input switch, clickable items (SimulateClick), drag item, progress bar, scroll area, text input.
using System;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour
{
    private static tk2dUIManager _instance;
    private bool _inputEnabled = true;

    /// <summary>The live manager; one is made (kept across scenes) when none exists.</summary>
    public static tk2dUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<tk2dUIManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("tk2dUIManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<tk2dUIManager>();
            }
            return _instance;
        }
    }

    public bool InputEnabled
    {
        get { return _inputEnabled; }
        set { _inputEnabled = value; }
    }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = string.Empty;

    public event Action OnDown;
    public event Action OnUp;
    public event Action OnClick;
    public event Action OnRelease;
    public event Action<tk2dUIItem> OnDownUIItem;
    public event Action<tk2dUIItem> OnClickUIItem;
    public event Action<tk2dUIItem> OnReleaseUIItem;

    /// <summary>A tap: press, click (and the click message), release. Ignored while UI input is off.</summary>
    public void SimulateClick()
    {
        if (!tk2dUIManager.Instance.InputEnabled)
        {
            return;
        }
        OnDown?.Invoke();
        OnDownUIItem?.Invoke(this);
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
        {
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
        }
        OnRelease?.Invoke();
        OnReleaseUIItem?.Invoke(this);
        OnUp?.Invoke();
    }
}

public class tk2dUIDragItem : MonoBehaviour
{
}

public class tk2dUIProgressBar : MonoBehaviour
{
    public tk2dClippedSprite clippedSpriteBar;

    [SerializeField] private float _value;

    public float Value
    {
        get { return _value; }
        // Only the number is stored in this stub; 2D Toolkit also resizes the clipped bar sprite
        // to match the value.
        set { _value = Math.Clamp(value, 0f, 1f); }
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;

    [SerializeField] private float _value;
    [SerializeField] private float _visibleAreaLength = 1f;
    [SerializeField] private float _contentLength = 1f;

    public float VisibleAreaLength
    {
        get { return _visibleAreaLength; }
        set { _visibleAreaLength = value; }
    }

    public float ContentLength
    {
        get { return _contentLength; }
        set { _contentLength = value; }
    }

    /// <summary>Scroll position 0..1; moves the content left across the part that does not fit.</summary>
    public float Value
    {
        get { return _value; }
        set
        {
            _value = Math.Clamp(value, 0f, 1f);
            if (contentContainer != null)
            {
                Transform content = contentContainer.transform;
                Vector3 position = content.localPosition;
                position.x = -Math.Max(0f, _contentLength - _visibleAreaLength) * _value;
                content.localPosition = position;
            }
        }
    }
}

public class tk2dUITextInput : MonoBehaviour, StandIn.IVisible
{
    private string _text = string.Empty;

    public event Action<tk2dUITextInput> OnTextChange;

    /// <summary>Setting it is how the host types: raises OnTextChange.</summary>
    public string Text
    {
        get { return _text; }
        set
        {
            _text = value ?? string.Empty;
            OnTextChange?.Invoke(this);
        }
    }

    public string Describe()
    {
        return string.IsNullOrEmpty(_text) ? null : _text;
    }
}
