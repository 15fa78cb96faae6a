/*
 * Holds the state and flow that runner levels share: the level's win conditions, the win and lose
 * flags, a collected-bolt count, and the OnStart, OnWin and OnLose events that obstacles listen
 * to. Start calls the virtual Init that subclasses fill in. AddProgress is the entry point for
 * progress: it updates the matching condition, decides a win (held back until a runner character
 * lands) or a loss, and animates the progress bar. Win and Lose show their popups later through
 * Invoke, which finds the method by its name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Games.TopDown;
using Tools;
using UnityEngine;
using UnityEngine.Playables;
using Zenject;
using Ease = DG.Tweening.Ease;
using Object = UnityEngine.Object;

namespace Games.Runner
{
    public class RunnerBaseGameController : MonoBehaviour
    {
        public event Action OnStart;
        public event Action OnWin;
        public event Action OnLose;

        [Inject] protected PopupManager _popupManager;
        [Inject] protected TargetsVisualizer _targetsVisualizer;
        [InjectOptional] protected ThemeConfigHolder _themeConfigHolder;
        [Inject] protected ICharacterController _characterController;
        [InjectOptional] protected IRunnerCharacterController _runnerCharacterController;
        [InjectOptional] protected ITopDownCharacterController _topdownCharacterController;
        [InjectOptional] protected PlayableDirector _playableDirector;

        [SerializeField] protected tk2dUIProgressBar _progressBar;
        [SerializeField] protected tk2dSprite _progressBarCurrentFixingItem;
        [SerializeField] protected Transform _progressBarPointer;
        [SerializeField] protected List<tk2dBaseSprite> _progressBarSprites;

        int _collectedBoltsCount;

        protected Transform _scanCameraSetupPivot;

        protected List<WinCondition> _levelWinConditions;

        /// <summary>
        /// Set once every condition has passed; it blocks further win and lose checks while
        /// CheckGrounded waits for landing.
        /// </summary>
        bool _preWin = false;
        protected bool _levelWin = false;
        protected bool _levelLose = false;

        /// <summary>
        /// Counts calls to AddProgress with CollectBolts, not the amounts added.
        /// </summary>
        public int CollectedBoltsCountInSession { get { return _collectedBoltsCount; } }

        public List<WinCondition> LevelWinConditions { get { return _levelWinConditions; } }

        protected virtual void Win()
        {
            Debug.Log("<color=green>Win level</color>");
            _levelWin = true;
            if (OnWin != null)
                OnWin();
            Level currentLevel = LevelsDictionary.Load().Levels.Find((levelConf) => { return levelConf.LevelNumber == GameSettings.CurrentLevel; });
            if (currentLevel.ShowScanScreen)
            {
                // Invoke looks the method up by this string, so renaming ShowScanPopupDelayed or
                // ShowWinPopupDelayed breaks the call only at runtime; the popup appears 2 seconds
                // after the win.
                Invoke("ShowScanPopupDelayed", 2);
            }
            else
            {
                Invoke("ShowWinPopupDelayed", 2);
            }
            // CurrentLevel advances at once, ahead of the delayed popup, so any lookup by
            // CurrentLevel from this point reads the next level.
            GameSettings.CurrentLevel++;
        }

        public virtual void Lose()
        {
            _levelLose = true;
            if (OnLose != null)
                OnLose();
            // Even with a zero delay, ShowSaveMePopup goes through Unity's invoke scheduling
            // instead of being called inside Lose.
            Invoke("ShowSaveMePopup", 0f);
        }

        #region Drop parts
        public virtual void CollectRunnerSparePart()
        {
            // Four 0.25 s yoyo loops take the bar to scale 1.1 and back twice, ending at the
            // starting scale after one second.
            _progressBar.transform.DOScale(Vector3.one * 1.1f, 0.25f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutCubic);
        }

        public virtual void MissRunnerSparePart()
        {
            _progressBarSprites.ForEach((obj) =>
            {
                obj.SetAlpha(0, 0.25f).SetLoops(4, LoopType.Yoyo);
            });
        }
        #endregion

        protected virtual void ShowSaveMePopup()
        {
            // The popup receives the character's ReviveCount.
            _popupManager.ShowPopup(PopupId.SaveMe, null, _characterController.ReviveCount);
        }

        protected void ShowLosePopup()
        {
        }

        void ShowScanPopupDelayed()
        {
            _popupManager.ShowPopup(PopupId.Scan, null, _scanCameraSetupPivot);
        }

        void ShowWinPopupDelayed()
        {
            _popupManager.ShowPopup(PopupId.Win, null, CollectedBoltsCountInSession, LevelWinConditions);
        }

        /// <summary>
        /// This property and HasIntroCurscene both read the level's HasIntroCutScene flag, and each
        /// read reloads the levels dictionary.
        /// </summary>
        protected bool HasPreIntroCurscene { get { return LevelsDictionary.Load().Levels.Find((obj) => { return obj.LevelNumber == GameSettings.CurrentLevel; }).HasIntroCutScene; } }

        protected void PlayPreIntroCutscene()
        {
            Level currLevel = LevelsDictionary.Load().Levels.Find((obj) => { return obj.LevelNumber == GameSettings.CurrentLevel; });
            if (currLevel.HasIntroCutScene)
            {
                // _playableDirector is injected as optional, so a scene whose level has cutscenes
                // must bind one.
                _playableDirector.Play(currLevel.PreIntroCutScene);
            }
        }

        protected bool HasIntroCurscene { get { return LevelsDictionary.Load().Levels.Find((obj) => { return obj.LevelNumber == GameSettings.CurrentLevel; }).HasIntroCutScene; } }

        protected void PlayIntroCutscene()
        {
            Level currLevel = LevelsDictionary.Load().Levels.Find((obj) => { return obj.LevelNumber == GameSettings.CurrentLevel; });
            if (currLevel.HasIntroCutScene)
            {
                _playableDirector.Play(currLevel.IntroCutScene);
            }
        }

        protected virtual void Init()
        {
        }

        public virtual void ContinueGame()
        {

        }

        protected virtual void StartRun()
        {
            if (OnStart != null)
                OnStart();
        }

        public virtual void ReportScanCameraSetupPivot(Transform pivot)
        {
            _scanCameraSetupPivot = pivot;
        }

        public virtual void AddProgress(WinConditionType type)
        {
            AddProgress(type, 1);
        }

        public virtual void AddProgress(WinConditionType type, float amount)
        {
            if (type == WinConditionType.CollectBolts)
            {
                // Example: AddProgress(CollectBolts, 5) adds 1 to this count but 5 to the
                // condition's SolutionCount.
                _collectedBoltsCount++;
            }

            // Only the first condition of this type is updated; a type with no condition changes
            // nothing but still runs the checks below.
            WinCondition winCondition = _levelWinConditions.Find((obj) => { return obj.ConditionType == type; });

            if (winCondition != null)
            {
                winCondition.SolutionCount += amount;
            }

            if (!_levelWin && !_preWin && !_levelLose)
            {
                // TrueForAll is true for an empty list, so a level with no conditions wins on its
                // first AddProgress.
                if (_levelWinConditions.TrueForAll((condition) => { return condition.Passed; }))
                {
                    _preWin = true;
                    // Only a runner character waits for landing; any other character wins at once.
                    if (_runnerCharacterController != null)
                    {
                        StartCoroutine(CheckGrounded());
                    }
                    else
                    {
                        Win();
                    }
                }
            }

            // This check comes after the win check, so when the same call has just set _preWin, a
            // failed condition no longer causes a loss.
            if (!_levelWin && !_preWin && !_levelLose)
            {
                if (_levelWinConditions.Any((condition) => { return condition.Failed; }))
                {
                    Lose();
                }
            }

            if (_progressBar != null)
            {
                // The bar shows only the first condition; First throws on an empty list, so a
                // level that has a bar needs at least one condition.
                float currProgress = _levelWinConditions.First().Progress;
                if (_progressBar.Value != currProgress)
                {
                    DOTween.To(() => { return _progressBar.Value; },
                    (pNewValue) =>
                    {
                        _progressBar.Value = pNewValue;
                        // The pointer's y is the bar's y plus the sprite width times the progress
                        // times 0.89; with a width of 4 and progress 0.5, it sits 1.78 above the
                        // bar.
                        float newPos = _progressBar.clippedSpriteBar.transform.position.y + _progressBar.clippedSpriteBar.CurrentSprite.GetBounds().size.x * pNewValue * 0.89f;
                        _progressBarPointer.position = new Vector3(_progressBarPointer.position.x, newPos, _progressBarPointer.position.z);
                    }, currProgress, 0.25f).SetEase(Ease.OutSine);
                }
            }
        }

        /// <summary>
        /// Waits for the character to land before winning, so no win happens in mid-air, and
        /// while a loss stands, so a hit before landing wins only after a revive.
        /// </summary>
        IEnumerator CheckGrounded()
        {
            while (!_runnerCharacterController.IsGrounded || _levelLose)
            {
                // The condition is checked once per frame.
                yield return new WaitForEndOfFrame();
            }
            Win();
        }

        protected virtual void Start()
        {
            // Subclasses set up their level in Init rather than by overriding Start.
            GameSettings.CurrentActiveCharacter = RunnerCharacterID.None;
            Init();
        }
        /// <summary>
        /// Subclasses that override Update call this empty base method.
        /// </summary>
        protected virtual void Update()
        {
        }
    }
}
