/*
 * Sets up a top-down room level and drives its start and continue flow. Init loads the data for
 * the current level, builds the level and the character, then shows the Start popup. Closing that
 * popup starts the run, which starts the character moving before the base run logic. ContinueGame
 * resumes after a loss by extending timer goals and reviving the character.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Games;
using Games.Runner;
using Games.TopDown;

public class RoomTopDownGameController : RunnerBaseGameController
{
    [SerializeField] private Transform _levelSetupPoint;

    [Space(10)]
    [Header("Debugs parameters")]
    [SerializeField] private int _forceLevel;

    protected override void StartRun()
    {
        _topdownCharacterController.StartMove();
        base.StartRun();
    }

    public override void ContinueGame()
    {
        _levelLose = false;
        _levelWinConditions.ForEach(obj =>
        {
            if (obj.ConditionType == WinConditionType.Timer)
            {
                // Timer goals get 60 added to their solution count, so a count of 90 becomes a
                // pass value of 150.
                obj.PassSolutionCount = obj.SolutionCount + 60f;
            }
        });
        _topdownCharacterController.Revive();
    }
    protected override void Init()
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        var dictionary = LevelsDictionary.Load();
        // If no level matches the current number, Find returns null and the next line throws.
        var levelData = dictionary.Levels.Find(level => level.LevelNumber == GameSettings.CurrentLevel);
        _levelWinConditions = levelData.WinConditions;

        _targetsVisualizer.Init(_levelWinConditions);


        var newRoomTopDownLevel = Instantiate(levelData.RoomTopDownLevel.GetComponent<TopDownLoadableLevel>());
        // SetParent keeps the world position here, so the level is not moved onto the setup point.
        newRoomTopDownLevel.transform.SetParent(_levelSetupPoint);
        //character setup
        _topdownCharacterController.Initialize();
        _topdownCharacterController.SetupCharacter(newRoomTopDownLevel.PlayerSetupPivot);
        _topdownCharacterController.SetTrackingCollectibleItems(newRoomTopDownLevel.CollectibleItems
            .Select(obj => obj.transform).ToList());
        _topdownCharacterController.SetupHelloCamera();
        stopwatch.Stop();
        Debug.Log("Load game time: " + stopwatch.Elapsed);

        _popupManager.ShowPopup(PopupId.Start,null,_levelWinConditions);
    }

    private void OnPopupClose(PopupId popupID)
    {
        if (popupID == PopupId.Start)
        {
            StartRun();
        }
    }

    private void OnEnable()
    {
        _popupManager.OnPopupClose += OnPopupClose;
    }

    private void OnDisable()
    {
        _popupManager.OnPopupClose -= OnPopupClose;
    }
}
