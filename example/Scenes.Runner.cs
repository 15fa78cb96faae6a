// The runner levels: the streamed road (EllipsoidRunner), the room runs (Room_Runner, RoomDark), and ChooseCharacter's play button.
using System;
using Games;
using Games.Runner;
using TMPro;
using Tools;
using UnityEngine;
using UnityEngine.Playables;
using Zenject;

public static partial class Scenes
{
    /// <summary>The streamed road: road and environment chunks are spawned under "Road" and "Enviroment" ahead of the camera.</summary>
    [Scene]
    private static void EllipsoidRunner()
    {
        ItemRunnerGameController controller = RunnerScene<ItemRunnerGameController>(typeof(RunnerInstaller), out Transform camera, out _);
        Bind(Make<RunnerRoadSpawnService>("RoadSpawnService"), "RoadSpawnService");
        Bind(Make<RunnerEnviromentSpawnService>("EnviromentSpawnService"), "EnviromentSpawnService");
        Set(controller, "_cameraTR", camera);
        Set(controller, "_roadStartGenerationPoint", Make("Road").transform);
        Set(controller, "_enviromentStartGenerationPoint", Make("Enviroment").transform);
        Extras(nameof(EllipsoidRunner));
    }

    [Scene]
    private static void Room_Runner()
    {
        RoomRunnerScene();
        Extras(nameof(Room_Runner));
    }

    [Scene]
    private static void RoomDark()
    {
        RoomRunnerScene();
        Extras(nameof(RoomDark));
    }

    /// <summary>A room run: the level's one chunk goes under "Room"; in cut-scene mode the HUD ("GuiCamera") is switched off.</summary>
    private static void RoomRunnerScene()
    {
        RoomRunnerGameController controller = RunnerScene<RoomRunnerGameController>(typeof(RoomRunnerInstaller), out _, out Transform hud);
        Set(controller, "_roadSetupParent", Make("Room").transform);
        Set(controller, "_guiCamera", hud);
    }

    /// <summary>What every runner scene holds: context, popups, pause, difficulty, bomb pool, cut-scene director with the
    /// character's starter (inactive until a timeline activates it), the character with its camera rig, and the HUD.</summary>
    private static T RunnerScene<T>(Type installer, out Transform camera, out Transform hud) where T : RunnerBaseGameController
    {
        SceneContext context = Context(typeof(PopupsInstaller), installer);
        PopupsLayer();
        Bind(Make<RunnerPauseController>("PauseController"));
        Bind(Make<RunnerDifficultyController>("DifficultyController"));
        Bind(Make<RunnerObstaclePoolController>("BombPool", null, "_prefab", Resources.Load<GameObject>("Levels/Runner/Bomb").transform), "BombPoolController");
        PlayableDirector director = Bind(Make<PlayableDirector>("CutScenes"));
        GameObject starter = Make("CharacterStarter", director.transform);
        starter.SetActive(false);
        Add<RunnerCharacterStarter>(starter);
        Set(director, "_bindings", new[] { starter });

        Transform rig = Make("CameraRig").transform;
        camera = Make("Camera", rig).transform;
        camera.localPosition = new Vector3(0f, 3f, -6f);
        Set(context.GetComponent(installer), "characterCamera", Add<Camera>(camera.gameObject));
        GameObject character = Make("Character");
        character.tag = "RunnerPlayer";
        Add<BoxCollider>(character, "m_Size", new Vector3(0.8f, 2f, 0.8f), "m_Center", Vector3.up).isTrigger = true;
        ChosenCharacter(character.transform);
        Bind(Add<RunnerCharacterController>(character, "_cameraRig", rig));
        Add<RunnerCameraFollow>(camera.gameObject, "_catchedTR", camera, "_target", character.transform);

        hud = Make("GuiCamera").transform;
        GameObject targets = Make("Targets", hud);
        Bind(Add<TargetsVisualizer>(targets, "_labels", new[] { Make<TextMeshPro>("Target1", targets.transform), Make<TextMeshPro>("Target2", targets.transform) }));
        GameObject bar = Make("ProgressBar", hud);
        tk2dClippedSprite fill = Make<tk2dClippedSprite>("Fill", bar.transform, "_spriteName", "progress fill");
        tk2dSprite item = Make<tk2dSprite>("FixingItem", bar.transform);
        T controller = Bind(Make<T>("GameController", null, "_progressBar", Add<tk2dUIProgressBar>(bar, "clippedSpriteBar", fill),
            "_progressBarCurrentFixingItem", item, "_progressBarPointer", Make("Pointer", bar.transform).transform,
            "_progressBarSprites", new tk2dBaseSprite[] { fill, item }));
        GameObject bolts = Make("BoltsCounter", hud);
        Add<WalletBoltVisualizer>(bolts, "_visualizer", Add<TextMeshPro>(bolts));
        GameObject pause = Make("PauseButton", hud);
        Add<RunnerPauseButton>(pause);
        Add<PopupOpenButton>(pause, "_popupId", PopupId.Pause);
        Make<WinRunnerCheat>("WinRunnerCheat", hud);
        GameObject customization = Make("CustomizationButton", hud);
        Add<CharacterCustomizationButton>(customization);
        Add<LevelChangerButton>(customization, "_levelId", LevelId.CharacterCustomization);
        return controller;
    }

    /// <summary>Plays the saved current level from character choice, in the scene its data names (none once the game is complete).</summary>
    [Extra(nameof(ChooseCharacter))]
    private static void PlayButton()
    {
        Level level = LevelsDictionary.Load().Levels.Find(config => config.LevelNumber == GameSettings.CurrentLevel);
        if (level != null)
            Make<LevelChangerButton>("PlayButton", null, "_levelId", level.LevelScene);
    }
}
