/*
 * Runs a room-run level along a single road chunk or, when the static RoomRunnerForCutScene is
 * set, only plays a cutscene and then loads NextLevel. In normal mode, Init builds the level's
 * room chunk through the DI container, gives its spline to the character, sets the CompleteRoomRun
 * target from the spline length and shows the Start popup; closing that popup plays the intro
 * cutscene or starts the run. The static fields keep their values across scene loads.
 */
using Games;
using Games.Runner;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

public class RoomRunnerGameController : RunnerBaseGameController
{
    public static bool RoomRunnerForCutScene = false;
    public static UnityEngine.Timeline.TimelineAsset CutSceneForPlaying;

    /// <summary>
    /// Level that is loaded after a cutscene finishes.
    /// </summary>
    public static LevelId NextLevel = LevelId.ChooseCharacter;

    // Set in Init: only the scene started in cutscene mode may leave it, not a room run still
    // updating under the load screen.
    bool _cutSceneMode;

    [Inject] DiContainer _container;
    [Inject] LevelChanger _levelChanger;

    [SerializeField] Transform _roadSetupParent;
    [SerializeField] Transform _guiCamera;

    [Space(10)]
    [Header("Debugs parameters")]
    [SerializeField] int _forceLevel;

    protected override void StartRun()
    {
        _runnerCharacterController.StartMove();
        base.StartRun();
    }

    public override void ContinueGame()
    {
        _levelLose = false;
        // Here _characterController is the base class's ICharacterController, because this class
        // declares no field of that name.
        _characterController.Revive();
    }

    protected override void Init()
    {
        _cutSceneMode = RoomRunnerForCutScene;
        if (_cutSceneMode)
        {
            _guiCamera.gameObject.SetActive(false);
            _playableDirector.Play(CutSceneForPlaying);
            // Cutscene mode returns before any level setup, so no win conditions are assigned and
            // the character is not prepared.
            return;
        }
        
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        stopwatch.Start();
        LevelsDictionary levelsDictionary = LevelsDictionary.Load();
        Level currentLevel = levelsDictionary.Levels.Find((levelConf) => levelConf.LevelNumber == GameSettings.CurrentLevel);
        if (_themeConfigHolder != null)
        {
            _themeConfigHolder.Apply(currentLevel.Theme);
        }

        // Instantiating through the container injects the components of the chunk prefab's new
        // instance.
        RunnerChunk level = _container.InstantiatePrefabForComponent<RunnerChunk>(currentLevel.RoomRunnerRoadChunk.GetComponent<RunnerChunk>());
        level.transform.SetParent(_roadSetupParent);

        _runnerCharacterController.SetRoomRunSpline(level);

        _runnerCharacterController.Initialize();
        _runnerCharacterController.SetupCharacterAt(2);
        _runnerCharacterController.SetupHelloCamera();
        _levelWinConditions = currentLevel.WinConditions;
        // Example: a spline length of 120 and a FinishDistance of 10 give a target of 120 - 10 - 2
        // = 108. The level must have a CompleteRoomRun condition, because the result of Find is
        // used without a check.
        _levelWinConditions.Find(obj => { return obj.ConditionType == WinConditionType.CompleteRoomRun; })
            .PassSolutionCount = level.Road.RoadSpline.Length
                                 - _runnerCharacterController.FinishDistance - 2;
        
        _targetsVisualizer.Init(_levelWinConditions);
        
        Debug.Log(level.Road.RoadSpline.Length
                - _runnerCharacterController.FinishDistance - 2);
        stopwatch.Stop();
        Debug.Log($"Load game time: {stopwatch.Elapsed}");

        if (_progressBar != null)
        {
            _progressBar.Value = 0;
        }
        
        if (_progressBarCurrentFixingItem != null)
        {
            FixingItemConfig fixingItemConfig = levelsDictionary.FixingItemsConfigs.Find(obj=>obj.Current);
            if (fixingItemConfig != null)
            {
                _progressBarCurrentFixingItem.SetSprite(fixingItemConfig.ItemIconName);
            }
        }

        if (HasPreIntroCurscene)
        {
            PlayPreIntroCutscene();
        }
        _popupManager.ShowPopup(PopupId.Start, null, _levelWinConditions);
    }

    void LoadNextLevel()
    {
        _levelChanger.StartLoadLevel(NextLevel);
    }

    void OnPopupClose(PopupId popupID)
    {
        if (popupID == PopupId.Start)
        {
            if (HasIntroCurscene)
            {
                PlayIntroCutscene();
            }
            else
            {
                StartRun();
            }
        }
    }

    void OnEnable()
    {
        _popupManager.OnPopupClose += OnPopupClose;
    }

    void OnDisable()
    {
        _popupManager.OnPopupClose -= OnPopupClose;
    }

    protected override void Update()
    {
        if (_cutSceneMode && RoomRunnerForCutScene)
        {
            // Any state other than Playing counts as finished, so loading starts on the first
            // frame the director is not playing.
            if (_playableDirector.state != UnityEngine.Playables.PlayState.Playing)
            {
                // Clearing the static first makes the check false on later frames, so the next
                // level is requested only once.
                RoomRunnerForCutScene = false;
                LoadNextLevel();
            }
        }
        
        base.Update();
    }
}
