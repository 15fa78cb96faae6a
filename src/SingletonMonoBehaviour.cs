using UnityEngine;
using Zenject;

/// <summary>
/// One shared instance per T: the first to wake becomes Instance and stays across scenes; a later
/// copy destroys its object. Subclasses hook OnAwake, which only the kept instance runs.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T _instance;

    [Inject]
    protected DiContainer _diContainer;

    public static T Instance
    {
        get { return _instance; }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this as T;
        DontDestroyOnLoad(gameObject);
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }
}
