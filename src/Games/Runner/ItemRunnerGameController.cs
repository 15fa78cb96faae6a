/*
 * Sets up and runs an item-collecting runner level. Start in the base controller calls Init, which
 * looks up the level numbered GameSettings.CurrentLevel, applies its theme, configures difficulty,
 * seeds the road and environment spawn services from the level's chunk prefabs, hands the win
 * conditions to the targets visualizer, places the character and shows the Start popup. Closing
 * that popup either plays the intro cutscene or starts the run through StartRun. After a loss,
 * ContinueGame clears the lose flag and revives the character so the run can go on.
 */
using System.Linq;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Games.Runner
{
    public class ItemRunnerGameController : RunnerBaseGameController
    {
        [Header("Base parameters")]
        [SerializeField] Transform _cameraTR;
        [SerializeField] Transform _enviromentStartGenerationPoint;
        [SerializeField] Transform _roadStartGenerationPoint;

        /// <summary>
        /// The two spawn services have the same type and are told apart only by their injection Id.
        /// </summary>
        [Inject(Id = "RoadSpawnService")] RunnerSpawnService _roadSpawnService;
        [Inject(Id = "EnviromentSpawnService")] RunnerSpawnService _enviromentSpawnService;

        [Inject] RunnerDifficultyController _difficultyController;
        /// <summary>
        /// This field hides the base class's ICharacterController field of the same name, so
        /// _characterController in this class refers to the runner character controller.
        /// </summary>
        [Inject] IRunnerCharacterController _characterController;
        [Inject] RunnerPauseController _pauseController;

        [Space(10)]
        [Header("Debugs parameters")]
        [SerializeField] int _forceLevel;
        
        /// <summary>
        /// Clears the lose flag before reviving so AddProgress can again detect a win or a failed
        /// condition.
        /// </summary>
        public override void ContinueGame()
        {
            _levelLose = false;
            _characterController.Revive();
        }

        protected override void Init()
        {
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            LevelsDictionary levelsDictionary = LevelsDictionary.Load();
            // Find returns null when no level carries the current number, and the lines below read
            // currentLevel without a check, so such a level must exist.
            Level currentLevel = levelsDictionary.Levels.Find((level) => level.LevelNumber == GameSettings.CurrentLevel);
            if (_themeConfigHolder != null)
            {
                _themeConfigHolder.Apply(currentLevel.Theme);
            }

            _difficultyController.Init(currentLevel.StartDifficulty, currentLevel.MaxDifficulty, currentLevel.DifficultyChangeTime);

            // Each chunk prefab is replaced by its RunnerSpawnServiceItem component, and items
            // flagged IsBadItem are dropped before the service sees the list.
            _roadSpawnService.Init(
                currentLevel.ItemRunnerUsedRoadChunks
                    .Select(obj => obj.GetComponent<RunnerSpawnServiceItem>())
                    .Where(item => !item.IsBadItem)
                    .ToList(),
                _roadStartGenerationPoint,
                _cameraTR,
                30
            );
            _enviromentSpawnService.Init(
                currentLevel.UsedEnviromentChunks
                    .Select(obj => obj.GetComponent<RunnerSpawnServiceItem>())
                    .Where(item => !item.IsBadItem)
                    .ToList(),
                _enviromentStartGenerationPoint,
                _cameraTR,
                40
            );

            // The level hands out its own copy of the targets, so progress added through AddProgress
            // starts from zero on each play and leaves the loaded Level's conditions alone.
            _levelWinConditions = currentLevel.WinConditions;
            _targetsVisualizer.Init(_levelWinConditions);
      
            _characterController.Initialize();
            _characterController.SetupCharacterAt(2);
            _characterController.SetupHelloCamera();
            stopwatch.Stop();
            Debug.Log($"Load game time: {stopwatch.Elapsed}");

            // Resetting the bar to 0 makes the first progress tween in AddProgress start from an
            // empty bar.
            if (_progressBar != null)
            {
                _progressBar.Value = 0;
            }
            
            if (_progressBarCurrentFixingItem != null)
            {
                // The bar icon comes from the fixing-item config marked Current; when there is
                // none, the sprite is left unchanged.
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

        protected override void StartRun()
        {
            _runnerCharacterController.StartMove();
            base.StartRun();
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
                    // StartRun is reached here only when the level has no intro cutscene.
                    StartRun();
                }
            }
        }

        void OnEnable()
        {
            // OnEnable runs before Start, so this handler is attached before Init shows the Start
            // popup; OnDisable detaches it again.
            _popupManager.OnPopupClose += OnPopupClose;
        }

        void OnDisable()
        {
            _popupManager.OnPopupClose -= OnPopupClose;
        }
    }
}
