/*
 * Drives the character choice and customization scenes through Play's Launch, ToChooseCharacter
 * and Run commands, then reads the scene back through Host.Find and the game's statics. The
 * constructor and Dispose both reset the current active character and the customization return
 * level, so every test starts from the same two statics. The bolt-buying test also calls Dispose
 * between two launches on one save directory to act as a restart. Helpers find the active carousel
 * anchors, the middle character's humanoid bones and NoLick's saved equipment per category.
 * ToCustomization leads from ChooseCharacter into one customization category.
 */
using System;
using TMPro;
using StandIn;
using UnityEngine;
using Xunit;
using Zenject;
using static Play;

/// <summary>Character choice and customization: the carousel, buying characters and outfits, the level progress panel.</summary>
public class CustomizationTests : IDisposable
{
    // The game's statics live as long as the process; a device launch starts them afresh.
    public CustomizationTests() => Dispose();

    /// <summary>
    /// Resets only these two statics; other saved state is kept apart because each
    /// ToChooseCharacter launch uses a new directory.
    /// </summary>
    public void Dispose()
    {
        GameSettings.CurrentActiveCharacter = RunnerCharacterID.None;
        CharacterCustomizationReturnButton.LevelToReturn = LevelId.Logo;
    }

    /// <summary>
    /// Reads the first TextMeshPro under the not-enough-money popup; Host.Find gives null when the
    /// popup is not shown, so this is only read while it is open.
    /// </summary>
    private static string MoneyPopupText => Host.Find("NotEnouthMoney(Clone)").GetComponentInChildren<TextMeshPro>().text;

    /// <summary>
    /// CharacterScroll holds the anchors Left, Middle and Right; the character in a slot is that
    /// anchor's first active child, and inactive children are skipped.
    /// </summary>
    private static Transform Anchor(string name) => ActiveChild(Host.Find("CharacterScroll").transform.Find(name));

    /// <summary>The first active child of the parent, by name when one is given.</summary>
    private static Transform ActiveChild(Transform parent, string name = null)
    {
        // Only direct children are checked, in sibling order; the result is null when no child is
        // active or none has the given name.
        foreach (Transform child in parent)
            if (child.gameObject.activeSelf && (name == null || child.name == name))
                return child;
        return null;
    }

    /// <summary>
    /// The clone name in the middle slot, such as NoLick(Clone); this throws when Middle has no
    /// active child, because Anchor then returns null.
    /// </summary>
    private static string Middle => Anchor("Middle").name;

    /// <summary>
    /// Parses a HumanBodyBones member name such as "Head" or "Hips" and returns that bone from the
    /// middle character's first Animator; an unknown name makes Enum.Parse throw.
    /// </summary>
    private static Transform Bone(string bone) => Anchor("Middle").GetComponentInChildren<Animator>().GetBoneTransform(
        (HumanBodyBones)Enum.Parse(typeof(HumanBodyBones), bone));

    /// <summary>
    /// Always reads NoLick's saved item, whichever character is on screen.
    /// </summary>
    private static CharacterCustomizationEquippedItem Equipped(CharacterCustomizationCategoryType category) =>
        GameSettings.GetEquippedItem(RunnerCharacterID.NoLick, category);

    /// <summary>A swipe to the left that starts in the upper screen, where the customization carousel takes swipes.</summary>
    private static void SwipeCharacters()
    {
        // There are three frames at 80% of screen height: Began at 50% of the width, Moved at 30%
        // and Ended at 10%. On a 1080-wide screen that is x 540, 324, 108, so the finger travels
        // 40% of the width to the left, with one frame run per phase.
        TouchPhase[] phases = { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended };
        for (int i = 0; i < 3; i++)
        {
            Host.Touches(new Touch { position = new Vector2(Screen.width * (0.5f - 0.2f * i), Screen.height * 0.8f), phase = phases[i] });
            Run("frames 1");
        }
    }

    private static void ToCustomization(string category)
    {
        ToChooseCharacter();
        // Waits 2.5 seconds for the scene load and checks it before tapping the category button.
        Run("tap CustomizationButton", "seconds 2.5");
        Assert.Equal("CharacterCustomization", SceneName);
        // The category name becomes a button name, such as HeadButton; 0.6 seconds lets that
        // category's item scroll slide in.
        Run("tap " + category + "Button", "seconds 0.6");
    }

    [Fact]
    public void CarouselSwipeSelectsTheNext_FreeOneIsChosen_LockedOneShowsItsPrice()
    {
        ToChooseCharacter();
        // On a first launch NoLick is in the middle, Verta on its left and Simka on its right, and
        // the middle character shows the chosen mark and selection particles.
        Assert.Equal(new[] { "Verta(Clone)", "NoLick(Clone)", "Simka(Clone)" }, new[] { Anchor("Left").name, Middle, Anchor("Right").name });
        Assert.True(Shown("ChosenMark"));
        Assert.False(Shown("BuyButton"));
        Assert.True(Anchor("Middle").Find("SelectedParticles").GetComponent<ParticleSystem>().isPlaying);

        // After one left swipe Simka is only shown, not chosen: the runner stays NoLick while the
        // active character becomes Simka, and the buy button shows Simka's price of 990.
        Run("swipe left", "frames 15");
        Assert.Equal("Simka(Clone)", Middle);
        Assert.False(Shown("ChosenMark"));
        Assert.Equal("990", Host.Find("BuyButton").GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal(RunnerCharacterID.NoLick, GameSettings.CurrentRunnerCharacter);
        Assert.Equal(RunnerCharacterID.Simka, GameSettings.CurrentActiveCharacter);
    }

    [Fact]
    public void CarouselWrapsAroundBothWays()
    {
        ToChooseCharacter();
        // Swiping right from NoLick brings Verta to the middle, with NoLick moving to the right.
        Run("swipe right", "frames 15");
        Assert.Equal("Verta(Clone)", Middle);
        Assert.Equal("NoLick(Clone)", Anchor("Right").name);
        string[] seen = new string[6];
        // Six left swipes from Verta visit NoLick, Simka and Verta twice over, so the carousel
        // wraps past Verta in both directions.
        for (int i = 0; i < 6; i++)
        {
            Run("swipe left", "frames 15");
            // Drops the "(Clone)" suffix so only the character names are compared.
            seen[i] = Middle.Replace("(Clone)", "");
        }
        Assert.Equal(new[] { "NoLick", "Simka", "Verta", "NoLick", "Simka", "Verta" }, seen);
    }

    [Fact]
    public void TooFewBolts_PopupCountsWhatIsMissing_BoltsArriving_BuySimka_WhichStaysBought()
    {
        // One save directory is kept for both launches so the purchase can be read back after a
        // restart.
        string dir = NewDir();
        Launch(dir);
        // Fifteen seconds takes a first launch past the intro into ChooseCharacter; tapping buy on
        // Simka without enough bolts opens the money popup.
        Run("seconds 15", "swipe left", "frames 15", "tap BuyButton", "seconds 0.5");
        // 640 missing against a price of 990 means a new wallet holds 350 bolts.
        Assert.Equal("You need 640 more bolts", MoneyPopupText);
        // The open popup recounts when bolts arrive: 640 - 40 = 600.
        PlayerWallet.AddBolts(40);
        Assert.Equal("You need 600 more bolts", MoneyPopupText);

        // At 10390 bolts (350 + 40 + 10000) the open popup completes the buy within a second and
        // closes, taking 990.
        PlayerWallet.AddBolts(10000);
        Run("seconds 1");
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Equal(10390 - 990, PlayerWallet.Bolts);
        Assert.True(Shown("ChosenMark"));
        Assert.False(Shown("BuyButton"));
        Assert.True(Host.Find("BuyParticles").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(RunnerCharacterID.Simka, GameSettings.CurrentRunnerCharacter);

        // Dispose resets the statics as a new process would; the second launch on the same
        // directory must put the bought Simka in the middle as chosen.
        Dispose();
        Launch(dir);
        Run("seconds 5");
        Assert.Equal("Simka(Clone)", Middle);
        Assert.True(Shown("ChosenMark"));
    }

    [Fact]
    public void ClosingTheMoneyPopupBuysNothing_WithEnoughBoltsTheBuyIsAtOnce()
    {
        ToChooseCharacter();
        // Closing the popup takes no bolts; the cheat button adds 10000 to the starting 350,
        // giving 10350.
        Run("swipe left", "frames 15", "tap BuyButton", "seconds 0.5", "tap CloseButton", "seconds 0.5", "tap CheatBoltsButton");
        Assert.Equal(10350, PlayerWallet.Bolts);
        Assert.True(Shown("BuyButton"));
        Assert.False(Host.Find("BuyParticles").GetComponent<ParticleSystem>().isPlaying);

        // With enough bolts the buy needs no popup and no wait: 10350 - 990 = 9360 at once.
        Run("tap BuyButton");
        Assert.Equal(9360, PlayerWallet.Bolts);
        Assert.True(Shown("ChosenMark"));
        Assert.True(Host.Find("BuyParticles").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ProgressPanelShowsLevelAndFixingItems_ScrolledToTheLastFixed()
    {
        ToChooseCharacter();
        tk2dUIScrollableArea strip = Host.Find("Strip").GetComponent<tk2dUIScrollableArea>();
        // At level 1 nothing is fixed: Part1 holds the current mark, Part2 still shows its "engine
        // bw" sprite and the strip is scrolled to its start.
        Assert.Equal("0%: the ship is a wreck", Text("ProgressLabel"));
        Assert.NotNull(ActiveChild(Host.Find("Part1").transform, "CurrentMark"));
        Assert.Equal("engine bw", Host.Find("Part2").GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
        Assert.Equal(0f, strip.Value);

        // The level is set directly, without a reload, and the panel must follow: at level 16
        // Part3 is fixed, Part4 is current with its "tail" sprite, and the strip moves to 2/3,
        // compared to four decimals.
        GameSettings.CurrentLevel = 16;
        Assert.Equal("15%: the ship is ready", Text("ProgressLabel"));
        Assert.NotNull(ActiveChild(Host.Find("Part3").transform, "FixedMark"));
        Assert.Null(ActiveChild(Host.Find("Part3").transform, "CurrentMark"));
        Assert.NotNull(ActiveChild(Host.Find("Part4").transform, "CurrentMark"));
        Assert.Equal("tail", Host.Find("Part4").GetComponentInChildren<tk2dSprite>().CurrentSprite.name);
        Assert.Equal(2f / 3f, strip.Value, 4);
    }

    [Fact]
    public void BadgeCountsAffordableUnboughtItems_HidesAtZero_RecountsOnBolts()
    {
        ToChooseCharacter();
        // With the starting 350 bolts six items are affordable and unbought; the cheat's 10000
        // bolts raise the count to 12.
        Assert.Equal("6", Text("AvailableItems"));
        Run("tap CheatBoltsButton");
        Assert.Equal("12", Text("AvailableItems"));

        // Marking every free item bought and spending the whole wallet leaves nothing affordable,
        // so the badge object is gone. Then 300 bolts afford three items, and no frame runs before
        // either check.
        CharacterCustomizationItemConfigHolder.Load().Configs.FindAll(item => item.Price == 0).ForEach(item => item.IsBought = true);
        PlayerWallet.BuyForBolts(PlayerWallet.Bolts);
        Assert.False(Shown("AvailableItems"));
        PlayerWallet.AddBolts(300);
        Assert.Equal("3", Text("AvailableItems"));
    }

    [Fact]
    public void CustomizeRecordsReturnScene_CategorySlidesInItsScroll_SelectPreviews_BuyEquips_ReturnGoesBack()
    {
        ToCustomization("Head");
        // Entering from ChooseCharacter records that scene as the one to return to.
        Assert.Equal(LevelId.ChooseCharacter, CharacterCustomizationReturnButton.LevelToReturn);
        Assert.Equal("Cap", Text("Name"));
        // Head opens on Cap with its item scroll at the local origin, and Cap is already worn on
        // the Head bone as a preview.
        Assert.Equal(Vector3.zero, Host.Find("ItemScroll(Clone)").transform.localPosition);
        Assert.NotNull(Bone("Head").Find("Cap(Clone)"));

        // Buying Cap equips it at once and offers the unequip button.
        Run("tap BuyButton");
        Assert.Equal("Cap", Equipped(CharacterCustomizationCategoryType.Head).EquippedItemName);
        Assert.True(Shown("UnequipButton"));

        // Swiping to Crown swaps the preview on the Head bone: Crown is added and Cap removed.
        Run("swipe left", "frames 15");
        Assert.Equal("Crown", Text("Name"));
        Assert.NotNull(Bone("Head").Find("Crown(Clone)"));
        Assert.Null(Bone("Head").Find("Cap(Clone)"));
        Run("tap BuyButton", "seconds 0.5");
        // Crown is too dear for the bolts left after Cap, and the popup counts 1150 missing.
        Assert.Equal("You need 1150 more bolts", MoneyPopupText);
        // Closing the popup and changing category drops the Crown preview and puts back the
        // bought, equipped Cap; Chest opens on Vest.
        Run("tap CloseButton", "seconds 0.5", "tap ChestButton", "seconds 0.6");
        Assert.Equal("Vest", Text("Name"));
        Assert.NotNull(Bone("Head").Find("Cap(Clone)"));

        // Back in ChooseCharacter the equipped Cap stays on. Vest was only previewed, so no
        // skeleton item sits beside the Hips bone.
        Run("tap ReturnButton", "seconds 2.5");
        Assert.Equal("ChooseCharacter", SceneName);
        Assert.NotNull(Bone("Head").Find("Cap(Clone)"));
        Assert.Null(Bone("Hips").parent.Find("Vest(Clone)"));
    }

    [Fact]
    public void AnotherCharacterHidesTheItemScroll_ACategoryThenSlidesInThatPairsScroll()
    {
        ToCustomization("Head");
        // A swipe in the upper screen changes the character even inside customization, and the
        // next half second must log no error.
        SwipeCharacters();
        Assert.DoesNotContain("error", PrototypeTests.Logged("seconds 0.5"));
        Assert.Equal("Simka(Clone)", Middle);
        // The item scroll of the previous character is hidden, and the runner character stays
        // NoLick.
        Assert.False(Shown("ItemScroll(Clone)"));
        Assert.Equal(RunnerCharacterID.NoLick, GameSettings.CurrentRunnerCharacter);

        // A category tap then builds a new item scroll for the shown character, Simka, in that
        // category.
        Run("tap ChestButton", "seconds 0.6");
        CharacterCustomizationScroll scroll = Host.Find("ItemScroll(Clone)").GetComponent<CharacterCustomizationScroll>();
        Assert.Equal(RunnerCharacterID.Simka, scroll.Character);
        Assert.Equal(CharacterCustomizationCategoryType.Chest, scroll.Category);
        Assert.Equal("Vest", Text("Name"));
    }

    [Fact]
    public void ASavedOutfitNoLongerInTheConfigsLeavesItsCategoryEmpty()
    {
        ToChooseCharacter();
        // Stores Helmet as NoLick's Head item, with key and value passed through EncryptToBase64;
        // the item configs have no Helmet.
        PlayerPrefs.SetString("NoLick.Head".EncryptToBase64(), "Helmet".EncryptToBase64());
        // After the Head and Chest categories are opened, Chest still shows Vest, and no Cap
        // preview is left on the head in place of the unknown item.
        Run("tap CustomizationButton", "seconds 2.5", "tap HeadButton", "seconds 0.6", "tap ChestButton", "seconds 0.6");
        Assert.Equal("Vest", Text("Name"));
        Assert.Null(Bone("Head").Find("Cap(Clone)"));
    }

    [Fact]
    public void EquipAndUnequipSwitchTheSavedItem()
    {
        ToCustomization("Chest");
        // The Vest takes 300 of the starting 350 bolts, leaving 50.
        Run("tap BuyButton");
        Assert.Equal(50, PlayerWallet.Bolts);
        // Unequipping saves the name None and swaps the buttons; equipping again saves Vest.
        Run("tap UnequipButton");
        Assert.Equal("None", Equipped(CharacterCustomizationCategoryType.Chest).EquippedItemName);
        Assert.True(Shown("EquipButton"));
        Assert.False(Shown("UnequipButton"));
        Run("tap EquipButton");
        Assert.Equal("Vest", Equipped(CharacterCustomizationCategoryType.Chest).EquippedItemName);
        Assert.True(Shown("UnequipButton"));
    }

    [Fact]
    public void ReturnFromARunnerLevelGoesToTheCurrentLevelsScene()
    {
        ToCustomization("Head");
        // Logo marks that nothing has loaded yet; the project container's LevelChanger reports
        // each level it starts to load.
        LevelId loading = LevelId.Logo;
        ProjectContext.Instance.Container.Resolve<LevelChanger>().OnStartLoad += level => loading = level;
        // The recorded return level is EllipsoidRunner, but with the current level at 2 the return
        // loads Room_Runner, the scene for level 2.
        CharacterCustomizationReturnButton.LevelToReturn = LevelId.EllipsoidRunner;
        GameSettings.CurrentLevel = 2;
        Run("tap ReturnButton", "seconds 1");
        Assert.Equal(LevelId.Room_Runner, loading);
    }

    [Fact]
    public void CharactersWearTheirSavedItems_SkeletonItemFollowsTheBones_OneBoneItemSitsOnItsBone()
    {
        ToCustomization("Head");
        // Buys Cap, switches to Chest, buys Vest and returns to ChooseCharacter.
        Run("tap BuyButton", "tap ChestButton", "seconds 0.6", "tap BuyButton", "tap ReturnButton", "seconds 2.5");
        // The skeleton Vest sits beside the Hips bone under the middle character; the character on
        // the right, which bought nothing, wears no Vest.
        Transform vest = Bone("Hips").parent.Find("Vest(Clone)");
        Assert.NotNull(vest);
        Assert.Null(Anchor("Right").Find("Model/Vest(Clone)"));

        // After the Spine bone is posed, one frame is enough for the Vest's own Spine bone to copy
        // its local rotation and position.
        Bone("Spine").localRotation = Quaternion.Euler(0f, 0f, 30f);
        Bone("Spine").localPosition = new Vector3(0f, 0.5f, 0f);
        Run("frames 1");
        Assert.Equal(Bone("Spine").localRotation, vest.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).localRotation);
        Assert.Equal(Bone("Spine").localPosition, vest.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).localPosition);

        // The Cap, a one-bone item, is found under the Head bone and sits at that bone's world
        // position.
        Transform cap = Bone("Head").Find("Cap(Clone)");
        Assert.Equal(Bone("Head").position, cap.position);
    }
}
