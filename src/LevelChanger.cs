/*
 * Drives scene changes. StartLoadLevel ignores overlapping requests and can show the load screen
 * first. LoadLevel then records the scene being left, raises OnStartLoad and loads the target in
 * single mode. It uses Zenject's scene loader when one is bound, so the extra bindings reach the
 * new scene. Unity's sceneLoaded callback runs OnLevelLoaded, which clears the guard, hides the
 * load screen if it is up, and raises OnEndLoad. Scene names must match LevelId member names.
 */
using System;
using UnityEngine.SceneManagement;
using Zenject;

public class LevelChanger
{
    [Inject] private readonly LoadscreenManager _loadscreen;
    [InjectOptional] private readonly ZenjectSceneLoader _sceneLoader;

    protected bool IsLoadingStarted;
    
    public event Action<LevelId> OnStartLoad;
    public event Action<LevelId> OnEndLoad;
    public event Action OnLoadScreenHide;
    public event Action OnLoadScreenShow;
    
    public LevelChanger()
    {
        // Subscribed in the constructor, so every scene load, including ones not started here,
        // runs OnLevelLoaded.
        SceneManager.sceneLoaded += OnLevelLoaded;
    }

    public LevelId CurrentLevel
    {
        get
        {
            // Enum.Parse throws if the active scene's name is not a LevelId member.
            return ((LevelId) Enum.Parse(typeof(LevelId), SceneManager.GetActiveScene().name));
        }
    }

    public LevelId PreviousScene { get; private set; }
    protected virtual void OnLevelLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        // This is the only place the guard is reset; until a scene finishes loading, further
        // StartLoadLevel calls are dropped.
        IsLoadingStarted = false;
        if (_loadscreen.IsLoadScreenShowed)
        {
            _loadscreen.Hide(() =>
            {
                if (OnLoadScreenHide != null)
                {
                    OnLoadScreenHide.Invoke();
                }
            });
        }

        // OnEndLoad fires right away, without waiting for the load screen to finish hiding.
        if (OnEndLoad != null)
        {
            OnEndLoad.Invoke(CurrentLevel);
        }
    }
    
    public virtual void StartLoadLevel(LevelId level, bool withLoadScreen = true, Action<DiContainer> extraBindings = null)
    {
        // A request made while another load is in flight is discarded, not queued.
        if (IsLoadingStarted)
        {
            return;
        }

        IsLoadingStarted = true;
        
        if (withLoadScreen)
        {
            if (OnLoadScreenShow != null)
            {
                OnLoadScreenShow.Invoke();
            }
            // LoadLevel runs only after LoadScreenShowTime, once the screen covers the view.
            _loadscreen.Show(level, () => { LoadLevel(level, extraBindings); });
        }
        else
        {
            LoadLevel(level, extraBindings);
        }
    }

    protected virtual void LoadLevel(LevelId level, Action<DiContainer> extraBindings = null)
    {
        // Read before the load starts, so it names the scene being left.
        PreviousScene = CurrentLevel;
        if (OnStartLoad != null)
        {
            OnStartLoad.Invoke(level);
        }
        // Without a ZenjectSceneLoader, extraBindings are not applied.
        if (_sceneLoader == null)
        {
            SceneManager.LoadScene(level.ToString());
        }
        else
        {
            _sceneLoader.LoadScene(level.ToString(), LoadSceneMode.Single, extraBindings);
        }
    }
}
