// The scenes of the game as the host builds them: per scene name, what the scene holds for the jobs.
using System;
using System.Linq;
using System.Reflection;
using Logo;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public static partial class Scenes
{
    /// <summary>Registers every [Scene] builder of this class (other files add theirs): the LevelId scenes
    /// in LevelId (build) order, then the others by name.</summary>
    public static void Register()
    {
        foreach (MethodInfo build in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.IsDefined(typeof(SceneAttribute)))
            .OrderBy(m => Enum.TryParse(m.Name, out LevelId id) ? (int)id : int.MaxValue).ThenBy(m => m.Name))
        {
            Host.RegisterScene(build.Name, (Action)build.CreateDelegate(typeof(Action)));
        }
    }

    [Scene]
    private static void Logo()
    {
        Context();
        Transform logos = Make("Logos").transform;
        Make<LogoSceneController>("LogoSceneController", null, "_aeroplan", new[]
        {
            Make<tk2dSprite>("PublisherLogo", logos, "_spriteName", "publisher logo"),
            Make<tk2dSprite>("StudioLogo", logos, "_spriteName", "studio logo")
        });
    }

    /// <summary>The intro room: its timeline plays, the skip button (also the back key) skips it.</summary>
    [Scene]
    private static void Room_CutScenes()
    {
        Context(typeof(PopupsInstaller));
        PlayableDirector director = Make<PlayableDirector>("CutSceneRoom", null, "_playableAsset", Resources.Load<TimelineAsset>("Timelines/Intro"));
        RoomCutSceneController controller = Add<RoomCutSceneController>(director.gameObject, "_playableDirector", director);
        Bind(Make<RoomCutSceneSkipper>("SkipButton", null, "_cutSceneController", controller).GetComponent<tk2dUIItem>(), "BackButton");
        PopupsLayer();
    }

    [Scene]
    private static void ChooseCharacter()
    {
        Context(typeof(PopupsInstaller));
        PopupsLayer();
        Bind(Make<CloseAppButton>("CloseAppButton").GetComponent<tk2dUIItem>(), "CloseAppButton");
        Make<ResetProgressButton>("ResetProgressButton");
        Make<PopupOpenButton>("PopupButton", null, "_popupId", PopupId.GameComplete);
        Make<LevelChangerReloadSceneButton>("ReloadButton");
        Make<CheatAddBolts>("CheatBoltsButton");
        GameObject buyButton = Make("BuyButton");
        Bind(Make<ChooseCharacterController>("ChooseCharacterController", null, "_scroll", Carousel(0f),
            "_buyButton", Add<ChooseCharacterBuyButton>(buyButton, "_priceVisualizer", Make<TextMeshPro>("Price", buyButton.transform)),
            "_choosedButton", Make<tk2dSprite>("ChosenMark", null, "_spriteName", "chosen").transform,
            "_buyCharacterParticles", Make<ParticleSystem>("BuyParticles")));
        GameObject customize = Make("CustomizationButton");
        Add<CharacterCustomizationButton>(customize);
        Add<LevelChangerButton>(customize, "_levelId", LevelId.CharacterCustomization);
        GameObject badge = Make("AvailableItems", customize.transform);
        Add<ChooseCharacterAvailableCustomizationItems>(badge, "_itemsCountAvailable", Add<TextMeshPro>(badge));
        LevelProgress();
        Extras(nameof(ChooseCharacter));
    }

    /// <summary>What a scene with popups holds (its context needs PopupsInstaller): the bound PopupManager,
    /// the popup camera with its dimming dummy, and the back key's controller.</summary>
    public static PopupManager PopupsLayer()
    {
        GameObject root = Make("Popups");
        GameObject camera = Make("PopupCamera", root.transform);
        GameObject dummy = Make("Dummy", camera.transform);
        Add<BoxCollider>(dummy).enabled = false;
        PopupCamera popupCamera = Add<PopupCamera>(camera, "camera", Add<Camera>(camera), "tk2dCamera", Add<tk2dCamera>(camera),
            "tk2dUiCamera", Add<tk2dUICamera>(camera), "dummyCollider", dummy.GetComponent<BoxCollider>(),
            "dummySprite", Add<tk2dSprite>(dummy, "_spriteName", "dummy", "_color", new Color(0f, 0f, 0f, 0f)));
        Make<BackButtonController>("BackButtonController");
        return Bind(Add<PopupManager>(root, "_popupCamera", popupCamera));
    }
}
