/*
 * Handles the win popup's next-level button. If a push or vote request is due, it shows that popup
 * with LoadNextLevel as its close action and flags the win popup so that the popup's own hide step
 * asks nothing more. Otherwise it loads on immediately. LoadNextLevel picks the target scene from
 * the level configs.
 */
using Games;
using Zenject;
using System.Linq;
using System;
using UnityEngine;


namespace Map
{
    public class PopupWinNextLevelButton : AbstractButton
    {
        [Inject]
        private LevelChanger _levelChanger;

        [Inject]
        private PopupManager _popupManager;

        [Inject]
        private PushRequestPopupRequestChecker _pushRequestChecker;

        [Inject]
        private VotePopupRequestChecker _voteRequestChecker;
        
        protected override void ButtonPressed()
        {
            var popupWin = GetComponentInParent<PopupWin>();

            if (_pushRequestChecker.RequestAvailable)
            {
                GameSettings.LastShowPushRequestPopupLevel = GameSettings.CurrentLevel;
                popupWin.PopupClosedForVoteOrPushRequest = true;
                _popupManager.ShowPopup(PopupId.Push, null, new Action(LoadNextLevel));
            }
            else if(_voteRequestChecker.RequestAvailable)
            {
                // Recording the level makes the vote checker's RequestAvailable false for the rest
                // of this level.
                GameSettings.LastShowVotePopupLevel = GameSettings.CurrentLevel;
                popupWin.PopupClosedForVoteOrPushRequest = true;
                _popupManager.ShowPopup(PopupId.Vote, null, new Action(LoadNextLevel));
            }
            else
            {
                LoadNextLevel();
            }
        }

        void LoadNextLevel()
        {
            // The finished level's config is the one numbered CurrentLevel - 1, and the next
            // level's config is numbered CurrentLevel. Find returns null if no config has that
            // number.
            var currentLevelConfig = LevelsDictionary.Load().Levels.Find((config) => config.LevelNumber == GameSettings.CurrentLevel - 1);
            var nextLevelConfig = LevelsDictionary.Load().Levels.Find((config) => config.LevelNumber == GameSettings.CurrentLevel);
            // Example: with LevelsCountToOneItem set to 5 and CurrentLevel at 11, (11 - 1) % 5 =
            // 0. The last fixed item config is flagged JustFixed, and Last throws if no item
            // config is fixed.
            var isNeedItemActionLevel = (GameSettings.CurrentLevel - 1) % GameSettings.LevelsCountToOneItem == 0;
            if (isNeedItemActionLevel)
            {
                var config = LevelsDictionary.Load().FixingItemsConfigs.Last(obj => obj.Fixed);
                config.JustFixed = true;
            }

            var gameComplete = LevelsDictionary.GameComplete;

            // A finish cutscene overrides the normal target. The runner room is loaded to play the
            // cutscene, with ChooseCharacter set as its next level.
            if (currentLevelConfig.HasFinishCutScene)
            {
                RoomRunnerGameController.RoomRunnerForCutScene = true;
                RoomRunnerGameController.CutSceneForPlaying = currentLevelConfig.FinishCutScene;
                RoomRunnerGameController.NextLevel = LevelId.ChooseCharacter;
                _levelChanger.StartLoadLevel(LevelId.Room_Runner, true, null);
            }
            else
            {
                // ChooseCharacter is chosen when the game is complete or an item level was
                // reached. Otherwise the next level's own scene is chosen.
                var loadLevelId = (gameComplete || isNeedItemActionLevel) ? LevelId.ChooseCharacter : nextLevelConfig.LevelScene;
                Debug.Log(loadLevelId);
                _levelChanger.StartLoadLevel(
                    (gameComplete || isNeedItemActionLevel) ? LevelId.ChooseCharacter : nextLevelConfig.LevelScene, true, null);
            }
        }
    }
}
