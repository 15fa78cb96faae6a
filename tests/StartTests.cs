/*
 * Drives the game's start flow through the Play helpers: Launch or ToChooseCharacter sets up the
 * game, and Run plays scripted steps such as "seconds", "tap", "key" and "dialog". After each step
 * the tests check the scene name, the objects present, the popup state or the open dialog. The
 * waits are chosen to land just before or just after a transition, so changing a duration in the
 * game means retuning these numbers.
 */
using Games;
using System.Collections.Generic;
using System;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>The start of the game as the example runs it: launch, load screen, popups, back key, dialogs.</summary>
public class StartTests
{
    /// <summary>
    /// Reads the alpha of the "Dummy" sprite, which the popup tests treat as the modal dimmer's
    /// opacity: 0.7 while a popup is shown and 0 after it closes.
    /// </summary>
    private static float Dim => Host.Find("Dummy").GetComponent<tk2dSprite>().color.a;

    [Fact]
    public void FirstLaunchPlaysMovieAndIntroRoomThenChooseCharacter_LaterLaunchGoesStraightThere()
    {
        // A new directory makes the first Launch a first launch, and reusing it for the second
        // Launch makes that one a later launch.
        string dir = NewDir();
        // Console output is captured so the test can see whether the movie file name was logged,
        // and the writer is restored in finally so later tests keep the real console.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Launch(dir);
            // Trace: at 8.1 s the movie has been logged and the intro room is up, at 11.6 s the
            // room is still shown, and at 13.6 s ChooseCharacter has loaded.
            Run("seconds 8.1");
            Assert.Contains("Intro_High.mp4", log.ToString());
            Assert.Equal("Room_CutScenes", SceneName);
            Run("seconds 3.5");
            Assert.Equal("Room_CutScenes", SceneName);
            Run("seconds 2");
            Assert.Equal("ChooseCharacter", SceneName);

            // Clearing the log means the DoesNotContain check sees only the second launch's
            // output.
            log.GetStringBuilder().Clear();
            Launch(dir);
            // On a later launch, 3.1 s is enough to reach ChooseCharacter without the movie.
            Run("seconds 3.1");
            Assert.Equal("ChooseCharacter", SceneName);
            Assert.DoesNotContain("Intro_High.mp4", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void SkipButtonLeavesTheIntroRoomAtOnce()
    {
        Launch(NewDir());
        // Skip is tapped at 8.1 s, and 1.1 s later ChooseCharacter is up, well before the 13.6 s
        // it takes without skipping.
        Run("seconds 8.1", "tap SkipButton", "seconds 1.1");
        Assert.Equal("ChooseCharacter", SceneName);
    }

    [Fact]
    public void LevelChangeRunsBehindTheLoadScreenShowingLevelBlockAndFixingItem()
    {
        ToChooseCharacter();
        // Level 7 is set before the reload so the load screen shows it, with the previous level
        // (6) in Slot1 and the current background in Slot2.
        GameSettings.CurrentLevel = 7;
        // Unity's overloaded == reports a destroyed object as null, which is why the check after
        // the scene swap uses == rather than Assert.Null.
        GameObject oldButton = Host.Find("ReloadButton");
        Run("tap ReloadButton", "seconds 0.8");
        Assert.NotNull(Host.Find("LeftDoor"));
        Assert.Equal("7", Text("Level"));
        Assert.Equal("Engine", Text("FixingItem"));
        Assert.Equal("6", Host.Find("Slot1").transform.Find("Number").GetComponent<TextMeshPro>().text);
        Assert.Equal("level bg current", Host.Find("Slot2").transform.Find("BG").GetComponent<tk2dSprite>().CurrentSprite.name);
        // At 1.1 s the old scene is gone but the doors still cover the screen, and by 2.1 s they
        // have opened onto ChooseCharacter.
        Run("seconds 0.3");
        Assert.True(oldButton == null);
        Assert.NotNull(Host.Find("LeftDoor"));
        Run("seconds 1");
        Assert.Null(Host.Find("LeftDoor"));
        Assert.Equal("ChooseCharacter", SceneName);
    }

    [Fact]
    public void LoadRequestedWhileLoadingIsDropped()
    {
        ToChooseCharacter();
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        // Two taps together and a third at 0.5 s all fall inside one load, so only one sceneLoaded
        // event fires; once that load is over, a new tap loads again.
        Run("tap ReloadButton", "tap ReloadButton", "seconds 0.5", "tap ReloadButton", "seconds 1");
        Assert.Equal(1, loads);
        Run("seconds 1", "tap ReloadButton", "seconds 1.1");
        Assert.Equal(2, loads);
    }

    [Fact]
    public void PopupOpensFromItsButton_InputOffWhileItAnimates_ModalDims()
    {
        ToChooseCharacter();
        Run("tap PopupButton");
        Assert.NotNull(Host.Find("GameComplete(Clone)"));
        // Input stays off for the opening animation, and 0.3 s later it is back on with the dimmer
        // at 0.7, compared to three decimal places.
        Assert.False(tk2dUIManager.Instance.InputEnabled);
        Run("seconds 0.3");
        Assert.True(tk2dUIManager.Instance.InputEnabled);
        Assert.Equal(0.7f, Dim, 3);
        Run("tap CloseButton", "seconds 0.3");
        Assert.Null(Host.Find("GameComplete(Clone)"));
        Assert.Equal(0f, Dim);
        Assert.False(Popups.IsAnyPopupsOpened);
    }

    [Fact]
    public void TapBehindTheOpenPopupIsBlockedByItsDimmer()
    {
        ToChooseCharacter();
        // While the popup is open, the tap on ReloadButton starts no load (no LeftDoor appears),
        // but after closing, the same tap does.
        Run("tap PopupButton", "seconds 0.3", "tap ReloadButton", "seconds 0.3");
        Assert.Null(Host.Find("LeftDoor"));
        Run("tap CloseButton", "seconds 0.3", "tap ReloadButton", "seconds 0.3");
        Assert.NotNull(Host.Find("LeftDoor"));
    }

    [Fact]
    public void SecondPopupHidesTheFirst_ClosingItShowsTheFirstAgain()
    {
        ToChooseCharacter();
        Run("tap PopupButton", "seconds 0.3");
        GameObject first = Host.Find("GameComplete(Clone)");
        // Opens a second popup directly, with no callback and an empty list of win conditions.
        Popups.ShowPopup(PopupId.Start, null, new List<WinCondition>());
        Run("seconds 0.5");
        // The first popup stays alive but inactive, and closing the second reactivates it and
        // restores GameComplete as LastPopupId.
        Assert.False(first.activeSelf);
        Assert.Equal(PopupId.Start, Popups.LastPopupId);
        Run("tap CloseButton", "seconds 0.5");
        Assert.Null(Host.Find("Start(Clone)"));
        Assert.True(first.activeSelf);
        Assert.Equal(PopupId.GameComplete, Popups.LastPopupId);
        Assert.True(tk2dUIManager.Instance.InputEnabled);
    }

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToCloseTheApp()
    {
        ToChooseCharacter();
        Run("tap PopupButton", "seconds 0.3");
        // This stacks two popups: the first Escape closes only the top one, the second closes the
        // other, and a third Escape with nothing open asks to close the game.
        Popups.ShowPopup(PopupId.GameComplete);
        Run("seconds 0.5", "key Escape", "seconds 0.5");
        Assert.True(Popups.IsAnyPopupsOpened);
        Run("key Escape", "seconds 0.5");
        Assert.False(Popups.IsAnyPopupsOpened);
        Assert.Null(Dialogs.Open);
        Run("key Escape");
        Assert.Equal("Close the game?", Dialogs.Open.Message);
    }

    [Fact]
    public void BackKeyClicksTheScenesBackButton_AndDoesNothingWhileLoading()
    {
        Launch(NewDir());
        // In the intro room, Escape acts as the room's back button and starts the load screen.
        Run("seconds 8.1", "key Escape", "seconds 0.5");
        Assert.NotNull(Host.Find("LeftDoor"));
        // This Escape arrives while loading, so it opens no dialog.
        Run("key Escape", "seconds 2");
        Assert.Equal("ChooseCharacter", SceneName);
        Assert.Null(Dialogs.Open);
        Run("tap ReloadButton", "key Escape", "seconds 2");
        Assert.Null(Dialogs.Open);
    }

    [Fact]
    public void CloseAppDialog_NoKeepsTheGameAndCanAskAgain_YesQuits()
    {
        ToChooseCharacter();
        Run("tap CloseAppButton");
        Assert.Equal("Attention", Dialogs.Open.Title);
        Assert.Equal(new[] { "Yes", "No" }, Dialogs.Open.Buttons);
        // "dialog N" picks Buttons[N], so 1 is No and 0 is Yes.
        Run("dialog 1", "seconds 1");
        Assert.Null(Dialogs.Open);
        Assert.False(Host.IsQuitting);
        // After No, Escape in ChooseCharacter with no popup open asks again.
        Run("key Escape");
        Assert.NotNull(Dialogs.Open);
        Run("dialog 0");
        Assert.True(Host.IsQuitting);
    }

    [Fact]
    public void ResetProgressDialog_NoChangesNothing_YesSetsLevelOneAndClosesThePopup()
    {
        ToChooseCharacter();
        GameSettings.CurrentLevel = 4;
        Run("tap ResetProgressButton");
        Assert.Equal("Start again from level 1?", Dialogs.Open.Message);
        Run("dialog 1", "seconds 1");
        Assert.Equal(4, GameSettings.CurrentLevel);
        Run("tap ResetProgressButton");
        // A popup opened before answering shows that Yes also closes open popups.
        Popups.ShowPopup(PopupId.GameComplete);
        Run("dialog 0", "seconds 1");
        Assert.Equal(1, GameSettings.CurrentLevel);
        Assert.False(Popups.IsAnyPopupsOpened);
    }
}
