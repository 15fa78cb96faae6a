// The prototype scenes (no game scene holds these scripts), opened with `scene <name>`; only Map has a SceneContext.
using System.Collections.Generic;
using Core.Interactive;
using DG.Tweening;
using Games;
using Games.Runner;
using Map;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using VacuumShaders.CurvedWorld;

public static partial class Scenes
{
    /// <summary>An object at a world position with a box collider (a trigger when tagged other than Untagged).</summary>
    private static BoxCollider Box(string name, Vector3 position, Vector3 size, string tag = "Untagged", Transform parent = null)
    {
        GameObject go = Make(name, parent);
        go.transform.position = position;
        go.tag = tag;
        BoxCollider box = Add<BoxCollider>(go);
        box.size = size;
        box.isTrigger = tag != "Untagged";
        return box;
    }

    /// <summary>A climbing character: its animator's Climb trigger enters the Climbing state, matched from 0.1 to 0.5.</summary>
    private static GameObject Climber(string name, Vector3 position)
    {
        GameObject go = Box(name, position, new Vector3(1f, 2f, 1f)).gameObject;
        go.GetComponent<BoxCollider>().center = Vector3.up;
        Add<Rigidbody>(go).isKinematic = true;
        Animator animator = Add<Animator>(go);
        animator.triggerStates["Climb"] = "Climbing";
        animator.SetFloat("ClimbMatchStart", 0.1f);
        animator.SetFloat("ClimbMatchEnd", 0.5f);
        Add<RespawnInteraction>(go);
        return go;
    }

    /// <summary>X climbs the character to the nearest ledge above (the finish), Z the climber to its target (the spikes);
    /// Next cycles the control schemes by loading build scene 0 or 1.</summary>
    [Scene]
    private static void ThirdPerson()
    {
        Make<GameController>("GameController");
        Box("Ground", new Vector3(0f, -0.55f, 0f), new Vector3(20f, 1f, 20f));
        Box("Wall", new Vector3(0f, 1f, 1.5f), new Vector3(4f, 2f, 0.2f));
        Box("Coin", new Vector3(0f, 0.5f, 0f), new Vector3(0.3f, 0.3f, 0.3f), "Collectable");
        Transform near = Box("LedgeNear", new Vector3(0f, 1.5f, 0.8f), new Vector3(1f, 0.4f, 1f), "Ledge").transform;
        Box("LedgeFar", new Vector3(0.3f, 1.9f, 0.9f), new Vector3(1f, 0.4f, 1f), "Ledge");
        Box("FinishZone", near.position, new Vector3(0.5f, 0.5f, 0.5f), "Finish");
        GameObject character = Climber("Character", Vector3.zero);
        Add<LedgeCalc>(character, "_tps", Add<ThirdPersonCharacter>(character), "_controls", Add<ThirdPersonUserControl>(character),
            "_animator", character.GetComponent<Animator>(), "_at", AvatarTarget.LeftHand);
        Add<CollectStuff>(character);
        Add<BoundaryTest>(character, "_visual", Make("BoundaryVisual").transform);

        GameObject climber = Climber("Climber", new Vector3(3f, 0f, 0f));
        Transform target = Make("ClimbTarget").transform;
        target.position = new Vector3(3f, 1.5f, 0.8f);
        Box("Spikes", target.position, new Vector3(0.5f, 0.5f, 0.5f), "Damage");
        Add<MatchTarget>(climber, "_target", target, "_animator", climber.GetComponent<Animator>());

        Transform controls = Make("Controls").transform;
        GameObject[] schemes = { Make("KeyboardScheme", controls), Make("TouchScheme", controls), Make("GamepadScheme", controls) };
        schemes[1].SetActive(false);
        schemes[2].SetActive(false);
        Add<ControlCheck>(controls.gameObject, "_controls", schemes);
        Make<UpdateInputAxis>("ForwardAxis", null, "_axisName", "Vertical", "_axisValue", 1f);
    }

    /// <summary>Use (E) picks the ball up while its trigger is in reach, Use again drops it to the floor.</summary>
    [Scene]
    private static void PickUp()
    {
        Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(10f, 1f, 10f));
        GameObject player = Make("Player");
        InteractionSystem system = Add<InteractionSystem>(player);
        Add<FullBodyBipedIK>(player);
        InteractionObjTest test = Make<InteractionObjTest>("PickUpTest", null, "_system", system);
        GameObject ball = Make("Ball");
        ball.transform.position = new Vector3(0.5f, 1f, 0.5f);
        Rigidbody body = Add<Rigidbody>(ball);
        body.isKinematic = true;
        InteractionObject interaction = Add<InteractionObject>(ball);
        Add<DummyBall>(ball, "_interactionObj", interaction, "_pose", Add<OffsetPose>(ball), "_test", test,
            "_rb", body, "_c", Add<SphereCollider>(ball));
        Make<InteractionTrigger>("BallTrigger", ball.transform, "maxDistance", 1.5f, "interactionObject", interaction);
    }

    /// <summary>Enemies spawn every 3 s at a random spawn point and walk to the player.</summary>
    [Scene]
    private static void Shooter()
    {
        GameObject player = Make("Player");
        player.tag = "Player";
        PlayerHealth health = Add<PlayerHealth>(player);
        Make<ScoreManager>("ScoreText").gameObject.AddComponent<Text>();
        Make<Animator>("HUDCanvas").gameObject.AddComponent<GameOverManager>().playerHealth = health;
        Transform first = Make("SpawnPoint1").transform, second = Make("SpawnPoint2").transform;
        first.position = new Vector3(10f, 0f, 0f);
        second.position = new Vector3(-10f, 0f, 5f);
        Make<EnemyManager>("EnemyManager", null, "playerHealth", health, "enemy", Resources.Load<GameObject>("Prototypes/Zombunny"),
            "spawnPoints", new[] { first, second }, "spawnTime", 3f);
    }

    /// <summary>Four road chunks (100 long, their top at y 0, so cars placed 140 to 240 ahead land on one) and two cars move toward the camera at the manager's speed;
    /// a car past the road's near end falls and comes back ahead.</summary>
    [Scene]
    private static void CurvedWorld()
    {
        Runner_SceneManager manager = Make<Runner_SceneManager>("RunnerSceneManager", null, "speed", 20f);
        List<Runner_Chunk> chunks = new List<Runner_Chunk>();
        for (int i = 0; i < 4; i++)
        {
            chunks.Add(Make<Runner_Chunk>("Chunk" + (i + 1)));
            chunks[i].transform.position = new Vector3(0f, 0f, i * 100f);
            Add<BoxCollider>(chunks[i].gameObject, "m_Size", new Vector3(10f, 1f, 100f), "m_Center", new Vector3(0f, -0.5f, 0f));
        }
        Set(manager, "_chunks", chunks);
        for (int i = 1; i <= 2; i++)
            Add<BoxCollider>(Add<Rigidbody>(Make<Runner_Car>("Car" + i).gameObject).gameObject, "m_Size", new Vector3(2f, 2f, 4f));
    }

    /// <summary>A car loops along a straight spline of four nodes, reversed once by SplineRevert.</summary>
    [Scene]
    private static void SplineCar()
    {
        Spline spline = Make<Spline>("Spline");
        for (int i = 0; i < 4; i++)
            Make<SplineNode>("Node" + (i + 1), spline.transform, "customValue", 2f).transform.position = new Vector3(0f, 0f, i * 10f);
        Add<SplineRevert>(spline.gameObject);
        Make<CarAnimator>("Car", null, "spline", spline, "wrapMode", WrapMode.Loop, "speed", 0.5f);
    }

    private static RunnerRoad Road(string name, Transform parent, float z)
    {
        GameObject road = Make(name, parent);
        Transform[] points = { Make(name + "_B", road.transform).transform, Make(name + "_A", road.transform).transform };
        points[0].position = new Vector3(0f, 0f, z + 7.5f);
        points[1].position = new Vector3(0f, 0f, z + 2.5f);
        return Add<RunnerRoad>(road, "middlePoints", points);
    }

    /// <summary>Road_1 to Road_4 (the finish) run along z through the junctions Road_2 and Road_3, each with a side
    /// road; each road lists its far point first. The generator's road list is out of name order until "Re add roads";
    /// "Pregenerate" places obstacles.</summary>
    [Scene]
    private static void PathGenerator()
    {
        Transform generator = Make("PathGenerator").transform;
        Transform start = Make("Start").transform, end = Make("End").transform, sides = Make("SideRoads").transform;
        end.position = new Vector3(0f, 0f, 40f);
        RunnerRoad[] roads = new RunnerRoad[4];
        for (int i = 0; i < 4; i++)
            roads[i] = Road("Road_" + (i + 1), generator, i * 10f);
        RunnerRoad side2 = Road("Side_2", sides, 100f), side3 = Road("Side_3", sides, 200f), exit = Road("Exit", sides, 300f);
        Set(roads[0], "connections", new[] { roads[1] });
        Set(roads[1], "connections", new[] { roads[0], roads[2], side2 });
        Set(roads[2], "connections", new[] { roads[1], roads[3], side3 });
        Set(roads[3], "connections", new[] { roads[2], exit });
        RunnerPathGenerator path = Add<RunnerPathGenerator>(generator.gameObject, "startPoint", start, "endPoint", end,
            "roads", new[] { roads[0], roads[2], roads[1], roads[3] }, "finishRoad", roads[3]);
        Make<RunnerObstaclesGenerator>("ObstaclesGenerator", null, "generationLenght", 1f, "pathGenerator", path,
            "obstaclesForTesting", new[] { Resources.Load<GameObject>("Prototypes/Obstacle").transform });
    }

    /// <summary>Three pages 10 units apart; a drag moves them, a release snaps, a flick turns one page.</summary>
    [Scene]
    private static void Pager()
    {
        Camera camera = Make<Camera>("PagerCamera");
        camera.orthographic = true;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Transform pages = Make("Pages").transform;
        for (int i = 0; i < 3; i++)
            Make("Page" + (i + 1), pages).transform.localPosition = new Vector3(i * 10f, 0f, 0f);
        Make<SoftClosingScroll>("Pager", null, "_camera", camera, "_scrollableObject", pages, "_offset", -10f,
            "_elemsCount", 3, "_scrollLenght", 20f, "_moveModel", Ease.OutQuad);
    }

    /// <summary>A chunk with its road spline and two bolts (BoltFixer resizes their colliders), a road to replace
    /// with its prefab, and a gizmo.</summary>
    [Scene]
    private static void EditorTools()
    {
        GameObject chunk = Make("Chunk");
        Spline spline = Make<Spline>("RoadSpline", chunk.transform);
        for (int i = 0; i < 3; i++)
            Make<SplineNode>("Node" + (i + 1), spline.transform).transform.position = new Vector3(0f, 0f, i * 5f);
        RunnerRoad road = Make<RunnerRoad>("Road", chunk.transform, "roadSpline", spline);
        CollectedItemController[] bolts = new CollectedItemController[2];
        for (int i = 0; i < 2; i++)
        {
            bolts[i] = Make<CollectedItemController>("Bolt" + (i + 1), chunk.transform);
            bolts[i].transform.position = new Vector3(1f, 0.5f, 3f + i * 4f);
            Add<BoxCollider>(bolts[i].gameObject);
            Make("Model", bolts[i].transform).transform.localPosition = new Vector3(0f, 0.3f, 0f);
        }
        Add<RunnerChunk>(chunk, "road", road, "_dockPoint", Make("DockPoint", chunk.transform).transform, "subItems", bolts);
        Add<BoltFixer>(chunk);
        Make<RunnerRoadReplacer>("Road_straight_7", Make("Roads").transform, "roadPrefabs",
            new[] { Resources.Load<GameObject>("Prototypes/Road_straight") });
        Make<DrawGizmos>("Gizmo", null, "c", Color.red, "size", 0.5f);
    }

    /// <summary>The map scene: its context's MapInstaller binds the scene's MapSceneController.</summary>
    [Scene]
    private static void Map()
    {
        MapInstaller installer = Context(typeof(MapInstaller)).GetComponent<MapInstaller>();
        Set(installer, "mapSceneController", Make<MapSceneController>("MapSceneController"));
    }
}
