// The top-down room level (Room_TopDown).
using Games.Runner;
using Games.TopDown;
using TMPro;
using Tools;
using UnityEngine;
using Zenject;

public static partial class Scenes
{
    /// <summary>The room: the game controller places the level prefab under "Level"; the chosen character walks
    /// there, its camera hanging behind "CameraPivot"; the HUD shows the targets and the pause button.</summary>
    [Scene]
    private static void Room_TopDown()
    {
        Context(typeof(PopupsInstaller), typeof(NoRunnerCharacterInstaller));
        PopupsLayer();
        Bind(Make<RunnerPauseController>("PauseController"));
        GameObject targets = Make("Targets");
        Bind(Add<TargetsVisualizer>(targets, "_labels", new[] { Make<TextMeshPro>("Target1", targets.transform), Make<TextMeshPro>("Target2", targets.transform) }));

        GameObject character = Make("Character");
        Add<BoxCollider>(character, "m_Size", new Vector3(1f, 2f, 1f), "m_Center", Vector3.up);
        Transform model = ChosenCharacter(character.transform);
        Transform pivot = Make("CameraPivot", character.transform).transform;
        pivot.rotation = Quaternion.Euler(45f, 0f, 0f);
        Make<Camera>("Camera", pivot).transform.localPosition = new Vector3(0f, 0f, -10f);
        Bind(Add<TopDownCharacterController>(character, "_model", model, "_cameraPivot", pivot));
        Add<TopDownCharacterCollisionChecker>(character);

        Bind(Make<RoomTopDownGameController>("GameController", null, "_levelSetupPoint", Make("Level").transform));
        GameObject pause = Make("PauseButton");
        Add<RunnerPauseButton>(pause);
        Add<PopupOpenButton>(pause, "_popupId", PopupId.Pause);
        Extras(nameof(Room_TopDown));
    }
}

/// <summary>The room's save-me popup asks for a runner character it never uses; the room has none.</summary>
public class NoRunnerCharacterInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IRunnerCharacterController>().FromInstance(null);
    }
}
