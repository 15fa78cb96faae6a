// The character screens' parts: the character carousel, the wallet bar and the CharacterCustomization scene.
using System.Linq;
using TMPro;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Outfits: the character carousel (its swipes start in the upper screen), one item scroll per
    /// character and category (slid in by the controller, swiped lower), the category and return buttons.</summary>
    [Scene]
    private static void CharacterCustomization()
    {
        Context(typeof(PopupsInstaller));
        PopupsLayer();
        GameObject bolts = Make("BoltsCounter");
        Add<WalletBoltVisualizer>(bolts, "_visualizer", Add<TextMeshPro>(bolts));
        Make<CheatAddBolts>("CheatBoltsButton");
        Bind(Make<CustomizationSceneController>("CustomizationSceneController", null, "_characterScroll", Carousel(0.6f),
            "_scrollSetupParent", Make("ItemScrolls").transform,
            "_scrollSample", Resources.Load<CharacterCustomizationScroll>("CharacterCustomization/ItemScroll"),
            "_scrollItemSample", Resources.Load<CharacterCustomizationScrollItem>("CharacterCustomization/ScrollItem")));
        Make<CharacterCustomizationChooseCategoryButton>("HeadButton", null, "_category", CharacterCustomizationCategoryType.Head);
        Make<CharacterCustomizationChooseCategoryButton>("ChestButton", null, "_category", CharacterCustomizationCategoryType.Chest);
        Bind(Make<CharacterCustomizationReturnButton>("ReturnButton").GetComponent<tk2dUIItem>(), "BackButton");
        Extras(nameof(CharacterCustomization));
    }

    /// <summary>NoLick, Simka and Verta on three anchors; a swipe must start above swipeBottom (share of the screen height).</summary>
    private static CharacterScroll Carousel(float swipeBottom)
    {
        GameObject scroll = Make("CharacterScroll");
        Transform[] anchors = new[] { "Left", "Middle", "Right" }.Select(name => Make(name, scroll.transform).transform).ToArray();
        anchors[0].localPosition = new Vector3(-3f, 0f, 0f);
        anchors[2].localPosition = Vector3.right * 3f;
        return Add<CharacterScroll>(scroll, "_scrollPositions", anchors, "_swipeAreaBottom", swipeBottom, "_itemsPrefabs",
            new[] { "NoLick", "Simka", "Verta" }.Select(name => Resources.Load<CharacterScrollItem>("CharacterCustomization/Characters/" + name)).ToArray());
    }

    /// <summary>The chosen character's prefab (the carousel's) under the parent, wearing its saved items once the scene context injects it.</summary>
    private static Transform ChosenCharacter(Transform parent)
    {
        return Object.Instantiate(Resources.Load<CharacterScrollItem>("CharacterCustomization/Characters/" + GameSettings.CurrentRunnerCharacter), parent).transform;
    }

    /// <summary>The level progress panel: background, progress bar with its label, and the strip of fixing items.</summary>
    private static void LevelProgress()
    {
        Transform panel = Make("LevelProgress").transform;
        tk2dUIScrollableArea strip = Make<tk2dUIScrollableArea>("Strip", panel);
        strip.contentContainer = Make("Content", strip.transform);
        Add<ChooseCharacterUIPlatformer>(panel.gameObject, "cameraForWidth", Make<tk2dCamera>("UICamera"),
            "mainBg", Make<tk2dTiledSprite>("PanelBg", panel, "_spriteName", "panel bg"),
            "itemsMainBg", new[] { Make<tk2dSlicedSprite>("StripBg", panel, "_spriteName", "strip bg") }, "scrollArea", strip,
            "progressbarBg", Make<tk2dSlicedSprite>("ProgressBg", panel, "_spriteName", "progress bg"),
            "progressbarBar", Make<tk2dSlicedSprite>("ProgressBar", panel, "_spriteName", "progress bar"),
            "_progressBarMask", Make("ProgressMask", panel).transform, "_progressBarLabel", Make<TextMeshPro>("ProgressLabel", panel),
            "_itemsInScroll", Enumerable.Range(0, 4).Select(i => StripItem(i, strip.contentContainer.transform)).ToArray());
    }

    /// <summary>One fixing item of the level progress strip, 2.63 units after the one before.</summary>
    private static ChooseCharacterUIPlatformerScrollItem StripItem(int index, Transform content)
    {
        GameObject item = Make("Part" + (index + 1), content);
        item.transform.localPosition = Vector3.right * 2.63f * index;
        return Add<ChooseCharacterUIPlatformerScrollItem>(item, "_icon", Make<tk2dSprite>("Icon", item.transform),
            "_currentObj", Make<tk2dSprite>("CurrentMark", item.transform, "_spriteName", "current").transform,
            "_passedObj", Make<tk2dSprite>("FixedMark", item.transform, "_spriteName", "fixed").transform);
    }
}
