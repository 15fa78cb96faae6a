/*
 * Plays the streamed-road runner through Play's scripted commands ("tap", "seconds", "frames",
 * "swipe") and checks scene objects found by name through Host.Find. Each test starts with Level,
 * whose Start popup holds the run until CloseButton is tapped, so every timing after that tap is
 * measured from the real start of the run. The static accessors look their object up again on
 * every read, so they keep working after a scene reload; Scene<T> resolves from the scene's
 * Zenject container. Barrier tests rely on set delays, such as 11.1 seconds, by which the first
 * barrier's sign is expected to animate.
 */
using System;
using System.Linq;
using Games;
using Games.Runner;
using StandIn;
using UnityEngine;
using Xunit;
using Zenject;
using static Play;

/// <summary>The streamed-road runner (level 1: bolts, then barriers from difficulty 1; level 4: the bomber) played from ChooseCharacter.</summary>
public class RunnerTests
{
    /// <summary>
    /// Re-found on every access rather than cached, so a reloaded scene's new object is used.
    /// </summary>
    internal static RunnerCharacterController Hero => Host.Find("Character").GetComponent<RunnerCharacterController>();
    internal static RunnerBaseGameController Game => Host.Find("GameController").GetComponent<RunnerBaseGameController>();
    private static RunnerSpawnService Road => Host.Find("RoadSpawnService").GetComponent<RunnerSpawnService>();
    /// <summary>
    /// Resolves from the SceneContext's container, so T has to be bound for the current scene.
    /// </summary>
    private static T Scene<T>() => Host.Find("SceneContext").GetComponent<SceneContext>().Container.Resolve<T>();

    /// <summary>Saves the current level and plays it from ChooseCharacter's play button: the Start popup is up.</summary>
    internal static void Level(int level)
    {
        ToChooseCharacter(level);
        // The two-second wait gives the Start popup time to open before the assertion below.
        Run("tap PlayButton", "seconds 2");
        Assert.NotNull(Host.Find("Start(Clone)"));
    }

    /// <summary>
    /// First throws if no RoadBarrier chunk has spawned yet, so callers run long enough for one to
    /// appear.
    /// </summary>
    private static Transform InFirstBarrier(string name) =>
        Road.SpawnedItems.First(chunk => chunk.name.StartsWith("RoadBarrier")).transform.Find(name);

    [Fact]
    public void StartPopupHoldsTheRun_ChunksComeAheadAndPassedOnesAreReused_DifficultyRisesToMax()
    {
        Level(1);
        Assert.Equal("Collect 30 bolts 0/30", Text("Goal1"));
        Assert.Equal("Collect 30 bolts 0/30", Text("Target1"));
        RunnerDifficultyController difficulty = Scene<RunnerDifficultyController>();
        // With the Start popup still up, the hero sits at about z 2 (compared to one decimal
        // place) and difficulty is still 0.
        Run("seconds 0.2");
        Assert.Equal(2f, Hero.Position.z, 1);
        Assert.Equal(0, difficulty.CurrentDifficulty);

        // Pairs each chunk with the z it had in a given frame; one chunk seen at two z values has
        // been repositioned rather than replaced.
        var spawned = new System.Collections.Generic.HashSet<(RunnerSpawnServiceItem, float)>();
        Run("tap CloseButton");
        // Sampled frame by frame so that no chunk position between steps is missed.
        for (int i = 0; i < 600; i++)
        {
            Run("frames 1");
            spawned.UnionWith(Road.SpawnedItems.Select(chunk => (chunk, chunk.transform.position.z)));
        }
        Transform camera = Host.Find("CameraRig").transform.GetChild(0);
        Assert.True(Hero.Position.z > 60f);
        // Every listed chunk's dock point is at or ahead of the camera, so chunks the camera has
        // passed are no longer in the list.
        Assert.All(Road.SpawnedItems, chunk => Assert.True(chunk.DockPoint.position.z >= camera.position.z));
        Assert.True(Road.SpawnedItems.Last().DockPoint.position.z - camera.position.z > 25f);
        // Fewer distinct chunks than (chunk, z) pairs proves at least one chunk object came back
        // at a new z.
        Assert.True(spawned.Select(pair => pair.Item1).Distinct().Count() < spawned.Count);
        Assert.Equal(1, difficulty.CurrentDifficulty);
        // Difficulty still 1 after ten more seconds shows that 1 is its ceiling on this level.
        Run("seconds 10");
        Assert.Equal(1, difficulty.CurrentDifficulty);
    }

    [Fact]
    public void BoltsGoToWalletAndTarget_SparePartPulsesTheBarAndDoesNotBlinkIt_BarFollowsTheFirstTarget()
    {
        Level(1);
        int before = PlayerWallet.Bolts;
        Transform bar = Host.Find("ProgressBar").transform;
        // Running extremes over the run: the bar's largest x scale shows a pulse and the fill's
        // lowest alpha shows a blink.
        float pulse = 0f;
        float alpha = 1f;
        Run("tap CloseButton");
        for (int i = 0; i < 150; i++)
        {
            Run("frames 1");
            pulse = Math.Max(pulse, bar.localScale.x);
            alpha = Math.Min(alpha, Host.Find("Fill").GetComponent<tk2dBaseSprite>().color.a);
        }
        // Pausing freezes the counts, so the values read below cannot change between assertions.
        Run("tap PauseButton", "seconds 0.5");
        // SolutionCount of the first win condition is the number of bolts picked up; the goal is
        // 30, so 6 bolts should put the bar at 6 / 30 = 0.2 (compared to three decimals).
        float collected = Game.LevelWinConditions[0].SolutionCount;
        Assert.True(collected >= 4);
        Assert.Equal(before + collected, PlayerWallet.Bolts);
        Assert.Equal(collected, Game.CollectedBoltsCountInSession);
        Assert.True(pulse > 1.05f);
        Assert.Equal(1f, alpha);
        Assert.Equal(collected / 30f, bar.GetComponent<tk2dUIProgressBar>().Value, 3);
    }

    [Fact]
    public void ASparePartLeftOnTheRoadBlinksTheBar()
    {
        Level(1);
        tk2dBaseSprite fill = Host.Find("Fill").GetComponent<tk2dBaseSprite>();
        float alpha = 1f;
        // The swipe left takes the hero off the lane of parts, so one is passed uncollected and
        // the fill should fade below half alpha.
        Run("tap CloseButton", "seconds 0.3", "swipe left");
        for (int i = 0; i < 200; i++)
        {
            Run("frames 1");
            alpha = Math.Min(alpha, fill.color.a);
        }
        Assert.True(alpha < 0.5f);
    }

    [Fact]
    public void NotifierWakesMoverAndSign_BarrierHitLosesTheRun()
    {
        Level(1);
        Run("tap CloseButton", "seconds 11.1");
        Assert.True(InFirstBarrier("Sign").GetComponent<Animation>().isPlaying);
        // The mover has left its starting local z because the notifier has woken it.
        Assert.True(InFirstBarrier("FirerG (3)").localPosition.z < 18f);
        Assert.Null(Host.Find("SaveMe(Clone)"));
        // The hit comes in the next 0.7 seconds and opens SaveMe.
        Run("seconds 0.7");
        Assert.NotNull(Host.Find("SaveMe(Clone)"));
        float z = Hero.Position.z;
        Run("seconds 1");
        // Unchanged z over a second means the run is halted while SaveMe is up.
        Assert.Equal(z, Hero.Position.z);
    }

    [Fact]
    public void BomberFliesAheadAndBombsThePlayersLane_ItsFireFacesTheBillboardCamera_ABombLoses()
    {
        Level(4);
        // The swipe right puts the hero in the lane at x 1.5, which is the lane the bomb check
        // below looks at.
        Run("tap CloseButton", "seconds 0.3", "swipe right", "seconds 2.2");
        Transform ship = Host.Find("Ship").transform;
        Assert.True(ship.position.z - Hero.Position.z > 10f);
        Transform camera = Host.Find("CameraRig").transform.GetChild(0);
        // Within 0.01, the fire's forward vector equals the camera's, so it faces the camera.
        Assert.True(Vector3.Distance(Host.Find("Fire").transform.forward, camera.forward) < 0.01f);
        var bombs = Host.Find("BombPool").GetComponent<RunnerObstaclePoolController>().Pool.GetAllActiveObjects();
        // At least one active bomb lies in the hero's lane (x 1.5) and ahead of the hero.
        Assert.Contains(bombs, bomb => Math.Abs(bomb.transform.position.x - 1.5f) < 0.01f && bomb.transform.position.z > Hero.Position.z);
        Run("seconds 2");
        Assert.NotNull(Host.Find("SaveMe(Clone)"));
    }

    [Fact]
    public void WinWaitsForTheGround_ThenLevelUpAndWinPopupWithBolts()
    {
        Level(1);
        int wins = 0;
        Game.OnWin += () => wins++;
        // The cheat is tapped mid-jump, so the win has to wait until the hero lands.
        Run("tap CloseButton", "seconds 1", "swipe up", "tap WinRunnerCheat");
        Assert.False(Hero.IsGrounded);
        Assert.Equal(0, wins);
        Run("seconds 0.7");
        Assert.Equal(1, wins);
        // The level is advanced as soon as OnWin fires, but the Win popup only opens later.
        Assert.Equal(2, GameSettings.CurrentLevel);
        Assert.Null(Host.Find("Win(Clone)"));
        Run("seconds 2.3");
        // Count shows "+ " and the session's bolts; Target shows the goal text without a progress
        // count.
        Assert.Equal("+ " + Game.CollectedBoltsCountInSession, Text("Count"));
        Assert.Equal("Collect 30 bolts", Text("Target"));
    }

    [Fact]
    public void SaveMeRevivesFor50Then150_ClosingItShowsLose_LoseClosesToChooseCharacter()
    {
        Level(1);
        // Twelve seconds runs into the first barrier, and the first revive costs 50.
        Run("tap CloseButton", "seconds 12");
        Assert.Equal("50", Host.Find("ReviveButton").transform.Find("Cost").GetComponent<TMPro.TextMeshPro>().text);
        int bolts = PlayerWallet.Bolts;
        float z = Hero.Position.z;
        Run("tap ReviveButton", "seconds 1");
        Assert.Equal(bolts - 50, PlayerWallet.Bolts);
        Assert.Null(Host.Find("SaveMe(Clone)"));
        // After reviving, the run goes on more than five units past the point of the hit.
        Assert.True(Hero.Position.z > z + 5f);
        Run("seconds 2");
        // The next hit asks 150 for the second revive.
        Assert.Equal("150", Host.Find("ReviveButton").transform.Find("Cost").GetComponent<TMPro.TextMeshPro>().text);
        // Closing SaveMe leads to the Lose popup, and closing that returns to ChooseCharacter.
        Run("tap CloseButton", "seconds 0.5");
        Assert.Equal("+ " + Game.CollectedBoltsCountInSession, Text("Count"));
        Assert.Equal("Collect 30 bolts", Text("Target"));
        Run("tap CloseButton", "seconds 2");
        Assert.Equal("ChooseCharacter", SceneName);
    }

    [Fact]
    public void OneLosePerRun_NoWinAfterIt_CountdownEndShowsLoseOnce()
    {
        Level(1);
        int loses = 0;
        Game.OnLose += () => loses++;
        // The cheat is tapped after the hit, and the six-second wait lets SaveMe's countdown run
        // out.
        Run("tap CloseButton", "seconds 12", "tap WinRunnerCheat", "seconds 6");
        Assert.Equal(1, loses);
        // No win counts after the lose, so the level stays at 1 and exactly one Lose popup is
        // open.
        Assert.Equal(1, GameSettings.CurrentLevel);
        Assert.Null(Host.Find("SaveMe(Clone)"));
        Assert.Single(Host.Find("Popups").GetComponentsInChildren<PopupLose>());
    }

    [Fact]
    public void PauseStopsTheRunAndTheMoverUnderThePopup_ClosingGoesOn()
    {
        Level(1);
        // Paused while the barrier's mover is in motion; 0.3 seconds lets the pause popup open.
        Run("tap CloseButton", "seconds 11.1", "tap PauseButton", "seconds 0.3");
        Transform mover = InFirstBarrier("FirerG (3)");
        float hero = Hero.Position.z, moved = mover.position.z;
        Run("seconds 2");
        Assert.NotNull(Host.Find("Pause(Clone)"));
        Assert.Equal(hero, Hero.Position.z);
        Assert.Equal(moved, mover.position.z);
        // After closing, both the hero and the mover move on, and the mover's z falls.
        Run("tap CloseButton", "seconds 0.35");
        Assert.True(Hero.Position.z > hero);
        Assert.True(mover.position.z < moved);
    }

    [Fact]
    public void Looks_RoadTiledBySplineLength_EffectPlaysForTheMover_ScreenOffsetShifts_ThemeApplied()
    {
        Level(1);
        Assert.Equal("Day", Scene<ThemeConfigHolder>().CurrentTheme);
        Material road = Road.SpawnedItems[0].transform.Find("Road").GetComponent<MeshRenderer>().material;
        // The first chunk's road material is tiled 20 times along its texture's y axis.
        Assert.Equal(20f, road.GetTextureScale("_MainTex").y, 2);
        Material screen = Host.Find("Screen").GetComponent<MeshRenderer>().material;
        Vector2 offset = screen.GetTextureOffset("_MainTex");
        // Moving to the left lane keeps the hero clear of the mover, so no SaveMe follows.
        Run("tap CloseButton", "seconds 10", "swipe left", "seconds 1");
        Assert.NotEqual(offset, screen.GetTextureOffset("_MainTex"));
        ParticleSystem sparks = InFirstBarrier("Sparks").GetComponent<ParticleSystem>();
        // The mover's sparks start within the next 2.5 seconds.
        Assert.False(sparks.isPlaying);
        Run("seconds 2.5");
        Assert.True(sparks.isPlaying);
        Assert.Null(Host.Find("SaveMe(Clone)"));
    }

    /// <summary>Level 6 off the bolts' lane, jumping the room bomber's bomb.</summary>
    [Fact]
    public void NoWinUntilEveryTargetPasses()
    {
        Level(6);
        // The hero leaves the bolts' lane and jumps at about 3.2 seconds to clear the bomb; the
        // first target passes and the second does not, so the level stays 6 and no popup opens.
        Run("tap CloseButton", "seconds 0.3", "swipe left", "seconds 2.9", "swipe up", "seconds 5");
        Assert.True(Game.LevelWinConditions[0].Passed);
        Assert.False(Game.LevelWinConditions[1].Passed);
        Assert.Equal(6, GameSettings.CurrentLevel);
        Assert.False(Popups.IsAnyPopupsOpened);
    }
}
