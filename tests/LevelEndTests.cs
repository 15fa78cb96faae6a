/*
 * Checks room-runner levels by starting one with RunnerTests.Level and tapping CloseButton to
 * start the run. It then advances time, often through the WinRunnerCheat button, and reads the
 * scene, HUD texts, wallet, GameSettings.CurrentLevel and the cut-scene PlayableDirector. Director
 * reads the director on the CutScenes object, which carries both the intro timelines and the level
 * 5 finish timeline.
 */
using Games;
using StandIn;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;
using static Play;
using static RunnerTests;

/// <summary>Room runs (level 2; level 5 with intro and finish cut-scenes; level 6 in RoomDark with the scan screen) and what follows a win.</summary>
public class LevelEndTests
{
    private static PlayableDirector Director => Host.Find("CutScenes").GetComponent<PlayableDirector>();

    [Fact]
    public void RoomRunCountsTheWayAlongTheSplineAndWinsAtItsLengthLessFinishAnd2()
    {
        Level(2);
        // Level 2's target counts the run up to 48.
        Assert.Equal("Run through the room 0/48", Text("Target1"));
        int wins = 0;
        Game.OnWin += () => wins++;
        Run("tap CloseButton", "seconds 3");
        // After 3 seconds the solution count is between 20 and 26, and the hero's z is that count
        // plus 2; for example, 23 done means z 25, and no win has come yet.
        float done = Game.LevelWinConditions[0].SolutionCount;
        Assert.InRange(done, 20f, 26f);
        Assert.Equal(done + 2f, Hero.Position.z, 1);
        Assert.Equal(0, wins);
        // 3.5 seconds more bring exactly one win, and the current level moves from 2 to 3.
        Run("seconds 3.5");
        Assert.Equal(1, wins);
        Assert.Equal(3, GameSettings.CurrentLevel);
    }

    [Fact]
    public void WinPopupDoublesBoltsOnce_ItsCloseAtLevel3OpensTheVote_RatingLoadsTheNextScene()
    {
        Level(2);
        // 8.5 seconds run level 2 through to its win popup, which shows the session's bolts and
        // the target name.
        Run("tap CloseButton", "seconds 8.5");
        int collected = Game.CollectedBoltsCountInSession;
        Assert.True(collected > 0);
        Assert.Equal("+ " + collected, Text("Count"));
        Assert.Equal("Run through the room", Text("Target"));
        int bolts = PlayerWallet.Bolts;
        // Doubling adds the session's bolts once more, and the shown count becomes twice them; a
        // second tap leaves the wallet unchanged.
        Run("tap DoubleButton", "seconds 1.5");
        Assert.Equal(bolts + collected, PlayerWallet.Bolts);
        Assert.Equal("+ " + 2 * collected, Text("Count"));
        Run("tap DoubleButton", "seconds 1.5");
        Assert.Equal(bolts + collected, PlayerWallet.Bolts);

        // The current level is now 3, so closing the win popup opens the vote still in
        // Room_Runner; a five-star rating then loads ChooseCharacter.
        Run("tap CloseButton", "seconds 1");
        Assert.NotNull(Host.Find("Vote(Clone)"));
        Assert.Equal("Room_Runner", SceneName);
        Run("tap Star5", "seconds 1", "seconds 2");
        Assert.Equal("ChooseCharacter", SceneName);
    }

    [Fact]
    public void AfterClosingWinThePlayButtonPlaysTheNextLevelInItsScene()
    {
        Level(1);
        // The cheat wins level 1 at once, and closing the win popup leads to ChooseCharacter. Its
        // play button then starts level 2 in Room_Runner with the count back at 0/48.
        Run("tap CloseButton", "seconds 0.3", "tap WinRunnerCheat", "seconds 2.5", "tap CloseButton", "seconds 3");
        Assert.Equal("ChooseCharacter", SceneName);
        Run("tap PlayButton", "seconds 2");
        Assert.Equal("Room_Runner", SceneName);
        Assert.Equal("Run through the room 0/48", Text("Target1"));
    }

    [Fact]
    public void NextLevelButtonLoadsTheNextLevelsScene()
    {
        Level(1);
        // The win popup's next button skips ChooseCharacter and loads level 2 directly.
        Run("tap CloseButton", "seconds 0.3", "tap WinRunnerCheat", "seconds 2.5", "tap NextLevelButton", "seconds 2");
        Assert.Equal("Room_Runner", SceneName);
        Assert.Equal(2, GameSettings.CurrentLevel);

    }

    [Fact]
    public void FinishCutSceneLevelWinPlaysItInRoomRunnerWithTheHudOff_ThenChooseCharacter_BlockItemFixed()
    {
        Level(5);
        Run("tap CloseButton", "seconds 2", "tap WinRunnerCheat", "seconds 2.5");
        // Right after the tap, before any load, the first fixing item is marked both just fixed
        // and fixed.
        Run("tap NextLevelButton");
        Assert.True(LevelsDictionary.Load().FixingItemsConfigs[0].JustFixed);
        Assert.True(LevelsDictionary.Load().FixingItemsConfigs[0].Fixed);
        // Level 5's finish plays in Room_Runner without the GUI camera, on a 3-second timeline,
        // after which ChooseCharacter loads.
        Run("seconds 2");
        Assert.Equal("Room_Runner", SceneName);
        Assert.Null(Host.Find("GuiCamera"));
        Assert.Equal(PlayState.Playing, Director.state);
        Assert.Equal(3d, Director.duration);
        Run("seconds 3.5");
        Assert.Equal("ChooseCharacter", SceneName);
    }

    [Fact]
    public void ScanLevelOpensTheScanPopupInsteadOfWin()
    {
        Level(6);
        // Winning level 6 opens Scan instead of Win, with the scan camera placed on ScanPivot, and
        // the level still advances to 7.
        Run("tap CloseButton", "seconds 0.3", "tap WinRunnerCheat", "seconds 2.5");
        Assert.NotNull(Host.Find("Scan(Clone)"));
        Assert.Equal(Host.Find("ScanPivot").transform.position, Host.Find("ScanCamera").transform.position);
        Assert.Null(Host.Find("Win(Clone)"));
        Assert.Equal(7, GameSettings.CurrentLevel);
    }

    [Fact]
    public void PreIntroPlaysUnderStart_IntroAfterIt_TheTimelinesActivationStartsTheCharacter()
    {
        Level(5);
        // Before the start tap the 5-second pre-intro plays; the tap swaps in the 2-second intro,
        // during which the hero holds near z 2.
        Assert.Equal(PlayState.Playing, Director.state);
        Assert.Equal(5d, Director.duration);
        Run("tap CloseButton", "seconds 1");
        Assert.Equal(2d, Director.duration);
        Assert.Equal(2f, Hero.Position.z, 1);
        // After the intro, CharacterStarter is present and the hero has moved past z 3.
        Run("seconds 1");
        Assert.NotNull(Host.Find("CharacterStarter"));
        Assert.True(Hero.Position.z > 3f);
    }

    [Fact]
    public void CustomizationReturnButtonLoadsTheCurrentLevelsScene()
    {
        Level(2);
        // From a level 2 run the customization button opens CharacterCustomization; setting the
        // current level to 6 there makes the return load RoomDark.
        Run("tap CloseButton", "seconds 0.3", "tap CustomizationButton", "seconds 2");
        Assert.Equal("CharacterCustomization", SceneName);
        GameSettings.CurrentLevel = 6;
        Run("tap ReturnButton", "seconds 2");
        Assert.Equal("RoomDark", SceneName);
    }
}
