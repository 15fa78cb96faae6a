/*
 * Opens each prototype scene on a fresh launch with `scene <name>`, then drives it through Play's
 * Run commands (frames, seconds, keys, buttons, menu items, swipes) and Host.Touches. Private game
 * fields are read by reflection, and console output is captured by swapping Console.Out. Open
 * returns the MapSceneController object in Map and the Character object in other scenes. Logged
 * restores the previous writer even when a command throws. The last two tests call utility classes
 * directly: JSON names, a real-time wait under a zero time scale, and the CSV splitter.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using StandIn;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Zenject;
using static Play;

/// <summary>The prototype scenes, editor tools and utilities, each opened with `scene <name>` after a launch.</summary>
public class PrototypeTests
{
    private static GameObject Open(string scene)
    {
        Launch(NewDir());
        // Two frames run after the scene command before the active scene's name is checked.
        Run("scene " + scene, "frames 2");
        Assert.Equal(scene, SceneName);
        return Host.Find(scene == "Map" ? "MapSceneController" : "Character");
    }

    private static Vector3 At(string name) => Host.Find(name).transform.position;

    /// <summary>
    /// Passes when the distance is at most `within`, 0.01 by default; the failure message prints
    /// both vectors.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) <= within, "expected " + expected + " got " + actual);

    /// <summary>
    /// Looks up a non-public instance or static field declared on the target's runtime type; a
    /// private field of a base class is not found, and a missing field makes the call throw.
    /// </summary>
    private static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic).GetValue(target);

    internal static string Logged(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void ThirdPerson_CoinCountsOnce_XClimbsToTheNearestLedgeAndFinishes_BoundaryFollows()
    {
        GameObject character = Open("ThirdPerson");
        // Within ten frames the Coin is collected and gone with a count of 1, the vertical axis
        // reads 1, and the boundary visual sits at z 1.4.
        Run("frames 10");
        Assert.Null(Host.Find("Coin"));
        Assert.Equal(1, Field<int>(character.GetComponent<Core.Interactive.CollectStuff>(), "_collectedCnt"));
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("Vertical"));
        Near(new Vector3(0f, -0.05f, 1.4f), At("BoundaryVisual"));

        // X takes the character to LedgeNear, logging the matching and level-complete messages,
        // and the boundary rises to y 2.1.
        string log = Logged("key X", "seconds 1");
        Near(At("LedgeNear"), character.transform.position);
        Assert.Contains("matching", log);
        Assert.Contains("Level complete", log);
        Near(new Vector3(0f, 2.1f, 1.4f), At("BoundaryVisual"));

        // Z then moves Climber onto ClimbTarget without failing the level.
        log = Logged("key Z", "seconds 1");
        Near(At("ClimbTarget"), At("Climber"));
        Assert.DoesNotContain("Level failed", log);
    }

    [Fact]
    public void ThirdPerson_ZClimbsOntoTheSpikes_LevelFailsAndTheSceneReloads()
    {
        Open("ThirdPerson");
        // Z straight after opening fails the level and reloads the scene, with Climber at (3, 0,
        // 0).
        string log = Logged("key Z", "seconds 1");
        Assert.Contains("Level failed", log);
        Assert.Equal("ThirdPerson", SceneName);
        Near(new Vector3(3f, 0f, 0f), At("Climber"));
    }

    [Fact]
    public void ClosestLedgeInReachDecides_NotAboveMeansNoClimb()
    {
        GameObject character = Open("ThirdPerson");
        // LedgeNear moved just below and in front of the character is nearest but not above it, so
        // X does not climb and the character stays at the origin.
        Host.Find("LedgeNear").transform.position = new Vector3(0f, -0.1f, 0.8f);
        Run("frames 2", "key X", "seconds 1");
        Near(Vector3.zero, character.transform.position);

        // With LedgeNear moved away to z 10, X climbs to LedgeFar.
        Host.Find("LedgeNear").transform.position = new Vector3(0f, 0f, 10f);
        Run("frames 2", "key X", "seconds 1");
        Near(At("LedgeFar"), character.transform.position);
    }

    [Fact]
    public void NextCyclesTheControlSchemes_ThroughBuildScenes0And1()
    {
        // Puts ControlCheck's static scheme index at 0 so the cycle starts from the same scheme
        // whatever earlier runs left there.
        typeof(ControlCheck).GetField("_controlType", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        Open("ThirdPerson");
        // The first Next loads Logo and the second loads Room_CutScenes, and the vertical axis
        // reads 0 after a change. Reopening ThirdPerson shows touch after one Next, gamepad after
        // two and keyboard after three.
        Run("button Next", "frames 1");
        Assert.Equal("Logo", SceneName);
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Vertical"));
        Run("scene ThirdPerson", "frames 1");
        Assert.Null(Host.Find("KeyboardScheme"));
        Assert.NotNull(Host.Find("TouchScheme"));
        Run("button Next", "frames 1");
        Assert.Equal("Room_CutScenes", SceneName);
        Run("scene ThirdPerson", "frames 1");
        Assert.Null(Host.Find("TouchScheme"));
        Assert.NotNull(Host.Find("GamepadScheme"));
        Run("button Next", "frames 1", "scene ThirdPerson", "frames 1");
        Assert.NotNull(Host.Find("KeyboardScheme"));
    }

    [Fact]
    public void PickUp_UseHoldsTheBallOverASecond_UseAgainDropsIt()
    {
        Open("PickUp");
        DummyBall ball = Host.Find("Ball").GetComponent<DummyBall>();
        InteractionObjTest test = Host.Find("PickUpTest").GetComponent<InteractionObjTest>();
        // After 0.5 seconds of Use the ball is picked, its collider is off and its hold weight is
        // near 0.5; 0.6 seconds later the weight has reached 1, so it rises about 1 a second.
        Run("button Use", "seconds 0.5");
        Assert.True(Field<bool>(test, "_isPicked"));
        Assert.False(ball.GetComponent<SphereCollider>().enabled);
        Assert.InRange(Field<float>(ball, "_holdWeight"), 0.4f, 0.6f);
        Run("seconds 0.6");
        Assert.True(Field<float>(ball, "_holdWeight") >= 1f);

        // Use again drops the ball: the collider and physics come back at once, but the picked
        // flag clears only after 0.6 seconds, as the weight falls to about 0.4.
        Run("button Use", "seconds 0.3");
        Assert.True(ball.GetComponent<SphereCollider>().enabled);
        Assert.False(ball.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Field<bool>(test, "_isPicked"));
        Run("seconds 0.3");
        Assert.False(Field<bool>(test, "_isPicked"));
        Assert.InRange(Field<float>(ball, "_holdWeight"), 0.3f, 0.5f);
    }

    [Fact]
    public void Shooter_EnemiesSpawnEvery3SecondsAndWalkToThePlayer_ScoreShown_GameOverAtZeroHealth()
    {
        Open("Shooter");
        // No enemy exists at 2.9 seconds and exactly one exists by 3.1.
        Run("seconds 2.9");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<EnemyMovement>());
        Run("seconds 0.2");
        EnemyMovement enemy = UnityEngine.Object.FindObjectsOfType<EnemyMovement>().Single();
        // One second later its distance from the world origin has shrunk by 3.4 to 3.6 units, and
        // a second enemy appears by 6.1 seconds.
        float distance = enemy.transform.position.magnitude;
        Run("seconds 1");
        Assert.InRange(distance - enemy.transform.position.magnitude, 3.4f, 3.6f);
        Run("seconds 2");
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<EnemyMovement>().Length);

        UnityEngine.UI.Text score = Host.Find("ScoreText").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("Score: 0", score.text);
        // The score text follows the static score on the next frame.
        ScoreManager.score += 10;
        Run("frames 1");
        Assert.Equal("Score: 10", score.text);

        // At zero health the HUD reaches GameOver within 3 seconds, and the enemy count stays at
        // two although that window passes the 9-second mark.
        Host.Find("Player").GetComponent<PlayerHealth>().currentHealth = 0;
        Run("seconds 3");
        Assert.True(Host.Find("HUDCanvas").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GameOver"));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<EnemyMovement>().Length);
    }

    [Fact]
    public void CurvedWorld_ChunksAndCarsMoveAtTheManagersSpeed_AndGoBackPastTheirLimits()
    {
        Open("CurvedWorld");
        Transform car = Host.Find("Car1").transform;
        Vector3 carStart = car.position;
        // The car starts between z 140 and 240.
        Assert.InRange(carStart.z, 140f, 240f);
        Run("seconds 1");
        // After one second Chunk1's z is -20 times the game time, so chunks move 20 units a
        // second. The car has moved 36 to 132 units, 2 to 6 times that speed with 10% slack.
        Assert.Equal(-20f * Time.time, At("Chunk1").z, 0.5f);
        Assert.InRange(carStart.z - car.position.z, 2f * 20f * 0.9f, 6f * 20f * 1.1f);

        Run("seconds 4.1");
        // By 5.1 seconds Chunk1 has gone past its limit and back, so it now lies 100 units ahead
        // of Chunk4.
        Assert.True(At("Chunk1").z > At("Chunk4").z);
        Assert.Equal(100f, At("Chunk1").z - At("Chunk4").z, 1);

        // A car put at y -11 is returned within two frames to y 1 and a z from 100 to 240.
        car.position = new Vector3(0f, -11f, 0f);
        Run("frames 2");
        Assert.Equal(1f, car.position.y);
        Assert.InRange(car.position.z, 100f, 240f);
    }

    [Fact]
    public void SplineCar_LoopsTheReversedSplineFacingAlongIt_ShiftedByTheCustomValue()
    {
        Open("SplineCar");
        Spline spline = Host.Find("Spline").GetComponent<Spline>();
        // The SplineRevert component is gone after start and the node array begins with Node4, so
        // the spline has been reversed.
        Assert.Null(spline.GetComponent<SplineRevert>());
        Assert.Equal("Node4", spline.splineNodesArray[0].name);
        CarAnimator car = Host.Find("Car").GetComponent<CarAnimator>();
        Run("seconds 1");
        // One pass takes passedTime from 0 to 1 while the car goes from z 30 to 0 at x 1, facing
        // -z; past 1, the position repeats from z 30 using passedTime - 1.
        Near(new Vector3(1f, 0f, 30f - 30f * car.passedTime), car.transform.position, 0.05f);
        Near(new Vector3(0f, 0f, -1f), car.transform.forward);
        Run("seconds 2");
        Assert.True(car.passedTime > 1f);
        Near(new Vector3(1f, 0f, 30f - 30f * (car.passedTime - 1f)), car.transform.position, 0.05f);
    }

    [Fact]
    public void PathFollowsTheRoadsNearestPointFirstToTheFinish_ObstaclesEveryTenthSample()
    {
        Open("PathGenerator");
        // Re add roads orders the roads before Pregenerate samples the path and places the
        // obstacles.
        Run("menu PathGenerator \"Re add roads\"", "menu ObstaclesGenerator \"Pregenerate\"");
        RunnerPathGenerator generator = Host.Find("PathGenerator").GetComponent<RunnerPathGenerator>();
        // Samples lie at the start, every 5 units from 2.5 to 37.5, and at the finish, 40, which
        // is also the length.
        Assert.Equal(new[] { 0f, 2.5f, 7.5f, 12.5f, 17.5f, 22.5f, 27.5f, 32.5f, 37.5f, 40f }, generator.Path.Select(p => p.z));
        Assert.Equal(40f, generator.Lenght);
        Assert.Equal(new Vector3(0f, 0f, 0f), generator.GetPosition(0f));
        Transform dots = Host.Find("~DotsGeneration").transform;
        // Obstacle dots land at z 11, 21 and 31, 10 apart.
        Assert.Equal(new[] { 11f, 21f, 31f }, Enumerable.Range(0, dots.childCount).Select(i => dots.GetChild(i).position.z));
    }

    [Fact]
    public void WithoutReAddRoads_TheOutOfOrderListBreaksThePath()
    {
        Open("PathGenerator");
        // Pregenerate on the unordered list logs the road error, builds a 3-point path and places
        // no dots.
        string log = Logged("menu ObstaclesGenerator \"Pregenerate\"");
        Assert.Contains("Shitty road", log);
        Assert.Equal(3, Host.Find("PathGenerator").GetComponent<RunnerPathGenerator>().Path.Count);
        Assert.Equal(0, Host.Find("~DotsGeneration").transform.childCount);
    }

    [Fact]
    public void Pager_DragMovesWithinItsLength_ReleaseSnapsToTheNearestPage_FlickTurnsOne()
    {
        Open("Pager");
        Transform pages = Host.Find("Pages").transform;
        Camera camera = Host.Find("PagerCamera").GetComponent<Camera>();
        // A held drag from x 1000 to 20 over 60 frames moves the pages exactly the world distance
        // between those two screen points.
        Drag(1000f, 20f, 60, false);
        Assert.Equal(camera.ScreenToWorldPoint(new Vector3(20f, 0f, 0f)).x - camera.ScreenToWorldPoint(new Vector3(1000f, 0f, 0f)).x,
            pages.localPosition.x, 3);
        // Releasing there snaps to the nearest page, at x -10; a slow 300-pixel drag back (100 to
        // 400) snaps back to the same page.
        Host.Touches(new Touch { fingerId = 0, position = new Vector2(20f, 960f), phase = TouchPhase.Ended });
        Run("seconds 0.3");
        Assert.Equal(-10f, pages.localPosition.x, 3);
        Drag(100f, 400f, 60);
        Run("seconds 0.3");
        Assert.Equal(-10f, pages.localPosition.x, 3);

        // A swipe flicks one page on to -20, the last one; a further drag or swipe does not move
        // the pages past it.
        Run("swipe left", "seconds 0.3");
        Assert.Equal(-20f, pages.localPosition.x, 3);
        Drag(1000f, 100f, 60, false);
        Assert.Equal(-20f, pages.localPosition.x, 3);
        Run("swipe left", "seconds 0.3");
        Assert.Equal(-20f, pages.localPosition.x, 3);
    }

    // A slow drag from x `from` to x `to` (pixels) over the frames; released at the end unless told not to.
    private static void Drag(float from, float to, int frames, bool release = true)
    {
        // Frame 0 is Began, the last frame is Ended only when releasing, and all others are Moved.
        // x moves linearly at y 960: from 100 to 400 over 60 frames is 5 pixels a frame.
        for (int i = 0; i <= frames; i++)
        {
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames && release ? TouchPhase.Ended : TouchPhase.Moved;
            Host.Touches(new Touch { fingerId = 0, position = new Vector2(from + (to - from) * i / frames, 960f), phase = phase });
            Engine.Frame();
        }
    }

    [Fact]
    public void EditorTools_BoltsFixedOnce_MenuAppliesThemToTheSplineAndReplacesTheRoad()
    {
        Open("EditorTools");
        Transform bolt = Host.Find("Bolt1").transform;
        // On load the BoltFixer has already run and removed itself, after sizing the bolt
        // colliders to (0.1, 0.2, 0.1) centred at y 0.25 and turning them to 340 degrees about y,
        // checked as -20.
        Assert.Null(Host.Find("Chunk").GetComponent<BoltFixer>());
        Assert.Equal(new Vector3(0.1f, 0.2f, 0.1f), bolt.GetComponent<BoxCollider>().size);
        Near(new Vector3(0f, 0.25f, 0f), bolt.GetComponent<BoxCollider>().center);
        Near(new Vector3(0f, -20f, 0f), new Vector3(0f, bolt.localRotation.eulerAngles.y - 360f, 0f));

        // The spline menu moves the bolts onto the spline at z 3 and 7, 0.07 up, facing forward.
        Run("menu Chunk \"Apply objects to spline\"");
        Near(new Vector3(0f, 0.07f, 3f), bolt.position);
        Near(new Vector3(0f, 0.07f, 7f), At("Bolt2"));
        Near(Vector3.forward, bolt.forward);

        // Replacing the road swaps the replacer for a RunnerRoad with the same name under Roads,
        // with Asphalt as its first child.
        Run("menu Road_straight_7 \"Replace road with prefab\"");
        GameObject road = Host.Find("Road_straight_7");
        Assert.NotNull(road.GetComponent<RunnerRoad>());
        Assert.Null(road.GetComponent<RunnerRoadReplacer>());
        Assert.Equal("Roads", road.transform.parent.name);
        Assert.Equal("Asphalt", road.transform.GetChild(0).name);
    }

    [Fact]
    public void Utilities_JsonNames_RealSecondsWhilePaused_MapBindsItsController()
    {
        // AbstractData writes its private fields under their own names, while DataBind goes out
        // and back through Id and Description.
        Assert.Equal("{\"_id\":1,\"_description\":\"bolt\"}", JsonConvert.SerializeObject(new AbstractData(1, "bolt")));
        DataBind bind = JsonConvert.DeserializeObject<DataBind>("{\"Id\":2,\"Description\":\"gear\"}");
        Assert.Equal((2, "gear"), (bind.Id, bind.Description));
        Assert.Equal("{\"Id\":2,\"Description\":\"gear\"}", JsonConvert.SerializeObject(bind));

        GameObject map = Open("Map");
        // The Map SceneContext container resolves the very controller component found on the scene
        // object.
        Assert.Same(map.GetComponent<Map.MapSceneController>(),
            Host.Find("SceneContext").GetComponent<SceneContext>().Container.Resolve<Map.MapSceneController>());

        bool done = false;
        map.GetComponent<Map.MapSceneController>().StartCoroutine(Wait(() => done = true));
        // With time scale 0, the 0.5-second real-time wait is not done at 0.4 seconds but is at
        // 0.6, while Time.time does not move.
        Time.timeScale = 0f;
        float time = Time.time;
        Run("seconds 0.4");
        Assert.False(done);
        Run("seconds 0.2");
        Assert.True(done);
        Assert.Equal(time, Time.time);
    }

    private static IEnumerator Wait(Action then)
    {
        yield return CoroutineUtil.WaitForRealSeconds(0.5f);
        then();
    }

    [Fact]
    public void CsvQuotedFieldsKeepCommasAndDoubledQuotes_ShortRowsLeaveNulls()
    {
        // Three text rows, the last one short; the grid is indexed [column, row]. Quoted fields
        // keep their commas, doubled quotes become one, and the short row's missing cell stays
        // null.
        string[,] grid = CSVReader.SplitCsvGrid("id,text,note\n1,\"a, b\",\"say \"\"hi\"\"\"\n2,plain");
        Assert.Equal(3, grid.GetLength(0));
        Assert.Equal(3, grid.GetLength(1));
        Assert.Equal("note", grid[2, 0]);
        Assert.Equal("a, b", grid[1, 1]);
        Assert.Equal("say \"hi\"", grid[2, 1]);
        Assert.Equal("plain", grid[1, 2]);
        Assert.Null(grid[2, 2]);
    }
}
