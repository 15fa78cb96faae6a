/*
 * Checks audio, settings switches, localisation, the bolts counter, the FPS readout and device
 * classification. Sounds are read from the pool objects under SoundManager: Playing lists those
 * currently there, and Music picks the single one tagged bgmusic. Persistence tests start on a
 * fresh data directory from NewDir and launch again on the same directory to see what was stored;
 * LaunchOn does the same with a chosen device language. Tests that change Engine.FrameTime set it
 * back to 1/60 in finally, so later tests run at 60 frames per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Games;
using StandIn;
using UnityEngine;
using Xunit;
using Zenject;
using static Play;

/// <summary>Sounds, music, switches, languages, the bolts counter, the FPS readout and device classes.</summary>
public class SettingsTests
{
    /// <summary>
    /// Finished sounds leave this list as they return to the pool.
    /// </summary>
    private static SoundItemPoolObject[] Playing => SoundManager.Instance.GetComponentsInChildren<SoundItemPoolObject>();

    private static string[] Keys => Playing.Select(s => s.SoundKey).ToArray();

    /// <summary>
    /// Single throws unless exactly one bgmusic item is playing.
    /// </summary>
    private static SoundItemPoolObject Music => Playing.Single(s => s.SoundTag == "bgmusic");

    private static float Volume => Music.GetComponent<AudioSource>().volume;

    private static Color32 Tint(string name) => Host.Find(name).GetComponent<tk2dSprite>().color;

    /// <summary>
    /// Opens an end-of-game popup with level 0 and one default win condition, which is enough to
    /// play its sound.
    /// </summary>
    private static void EndGame(PopupId popup) => Popups.ShowPopup(popup, null, 0, new List<WinCondition> { new WinCondition() });

    /// <summary>Runs frames until another music track plays, and returns it.</summary>
    private static string NextTrack()
    {
        string playing = Music.SoundKey;
        // Capped at 300 frames; if the track never changes, the old key comes back and the
        // caller's inequality check fails.
        for (int i = 0; i < 300 && Music.SoundKey == playing; i++)
            Run("frames 1");
        return Music.SoundKey;
    }

    /// <summary>Starts the game on a device set to that language.</summary>
    private static void LaunchOn(SystemLanguage language, string dir)
    {
        // The data directory is set first, and the language before Scenes.Register and StartGame,
        // so the first frame reads both.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset();
        Host.SystemLanguage = language;
        Scenes.Register();
        Host.StartGame();
        Engine.Frame();
    }

    [Fact]
    public void ButtonsAndTheEndOfAGamePlayTheirSoundsWhichReturnToThePool()
    {
        ToChooseCharacter();
        Run("tap PopupButton");
        Assert.Contains("ui_click", Keys);
        Assert.Contains("ui_popupShow", Keys);
        Run("seconds 0.4");
        // After 0.4 seconds the one-shot sounds are finished and only the music remains.
        Assert.Equal(new[] { "bgmusic" }, Playing.Select(s => s.SoundTag));
        Run("tap CloseButton");
        Assert.Contains("ui_popupHide", Keys);
        EndGame(PopupId.Win);
        Run("seconds 0.2");
        Assert.Contains("endgameWin", Keys);
        // A win plays endgameWin and stops the music.
        Assert.DoesNotContain("bgmusic", Playing.Select(s => s.SoundTag));
    }

    [Fact]
    public void TwoTracksAlternate_PopupsTurnTheMusicDownToHalf_DefeatStopsIt()
    {
        ToChooseCharacter();
        string first = Music.SoundKey;
        string second = NextTrack();
        Assert.NotEqual(first, second);
        float full = Volume;
        Run("tap PopupButton", "frames 2");
        // Two frames into the popup the volume is part way through a fade, somewhere between 55%
        // and 95% of full.
        Assert.InRange(Volume, full * 0.55f, full * 0.95f);
        Run("seconds 0.2");
        // The fade settles at half volume (three decimals), and closing the popup restores full
        // volume within 0.35 seconds.
        Assert.Equal(full / 2, Volume, 3);
        Run("tap CloseButton", "seconds 0.35");
        Assert.Equal(full, Volume, 3);
        // The track after the second is the first again, so the two tracks alternate.
        Assert.Equal(first, NextTrack());
        EndGame(PopupId.Lose);
        Run("seconds 0.2");
        Assert.Contains("endgameFail", Keys);
        Assert.DoesNotContain("bgmusic", Playing.Select(s => s.SoundTag));
    }

    [Fact]
    public void AFadeCutShortByTheTracksEndLeavesTheNextSoundOnItsObjectAlone()
    {
        ToChooseCharacter();
        Run("seconds 1");
        // Starts a 20-second fade that the track's end cuts short; the click then played on the
        // reused object must keep volume 1.
        SoundManager.StopSound(SoundKeyType.tag, "bgmusic", 20f);
        NextTrack();
        Run("tap PopupButton", "frames 1");
        Assert.Equal(1f, Playing.Single(s => s.SoundKey == "ui_click").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void SwitchesMuteTheirGroupShowTheOffSpriteAndStayAcrossLaunches()
    {
        string dir = NewDir();
        Launch(dir);
        // Fifteen seconds lets the launch reach the menu before the switches are tapped.
        Run("seconds 15");
        float full = Volume;
        Run("tap SoundButton");
        Assert.True(Shown("SoundOff"));
        // The sound switch leaves music volume alone, and only the music switch mutes it.
        Assert.Equal(full, Volume);
        Run("tap SoundButton", "tap MusicButton");
        Assert.False(Shown("SoundOff"));
        Assert.Equal(0f, Volume);
        Assert.True(Shown("MusicOff"));

        // Launching again on the same directory keeps both switch states.
        Launch(dir);
        Run("seconds 4");
        Assert.True(Shown("MusicOff"));
        Assert.False(Shown("SoundOff"));
        Assert.Equal(0f, Volume);
    }

    [Fact]
    public void LabelsTakeTheFontOfTheLanguage()
    {
        ToChooseCharacter();
        Run("tap Language_ar");
        Assert.Equal("ArialAR SDF", Host.Find("Settings").GetComponent<TMPro.TextMeshPro>().font.name);
        Run("tap Language_en");
        Assert.Equal("GeorgianBrush SDF", Host.Find("Settings").GetComponent<TMPro.TextMeshPro>().font.name);
    }

    [Fact]
    public void LanguageButtonSwitchesTextsSpriteFontAndHighlight_TheChoiceStays()
    {
        string dir = NewDir();
        Launch(dir);
        Run("seconds 15", "tap Language_ru");
        Assert.Equal("Настройки", Text("Settings"));
        Assert.Equal("title_ru", Host.Find("Title").GetComponent<tk2dSprite>().CurrentSprite.name);
        // The selected language's tint green channel is 202 and the others' is 201.
        Assert.Equal(202, Tint("Language_ru").g);
        Assert.Equal(201, Tint("Language_en").g);
        Assert.Equal("ةيبرعلا", Host.Find("Language_ar").transform.Find("Label").GetComponent<TMPro.TextMeshPro>().text);
        Run("tap Language_ar");
        Assert.Equal("ArialAR SDF", LocalizationController.Font.name);
        Run("tap Language_en");
        Assert.Equal("Settings", Text("Settings"));
        Assert.Equal("GeorgianBrush SDF", LocalizationController.Font.name);
        Run("tap Language_ru");

        // Russian was the last choice, and it is kept on the next launch.
        Launch(dir);
        Run("seconds 4");
        Assert.Equal("Настройки", Text("Settings"));
    }

    [Fact]
    public void BoltsCounterCountsOverASecondAndStepsByOneAtOnce()
    {
        ToChooseCharacter();
        Wallet wallet = PlayerWallet;
        Assert.Equal("350", Text("BoltsCounter"));
        // A step of one shows at once, without counting.
        wallet.AddBolts(1);
        Assert.Equal("351", Text("BoltsCounter"));
        wallet.AddBolts(1000);
        // The +1000 is counted up over about a second: halfway it lies between 751 and 951, and by
        // 1.1 seconds it shows 1351.
        Run("seconds 0.5");
        Assert.InRange(int.Parse(Text("BoltsCounter")), 751, 951);
        Run("seconds 0.6");
        Assert.Equal("1351", Text("BoltsCounter"));
    }

    [Fact]
    public void FpsReadoutShowsTheFrameRateEveryHalfSecond()
    {
        ToChooseCharacter();
        Assert.Equal("<color=green>FPS: 60</color>", Text("FPS"));
        try
        {
            // At a 30 fps frame time, the readout after 1.1 seconds shows 30 in white.
            Engine.FrameTime = 1f / 30f;
            Run("seconds 1.1");
            Assert.Equal("<color=white>FPS: 30</color>", Text("FPS"));
        }
        finally
        {
            Engine.FrameTime = 1f / 60f;
        }
    }

    [Fact]
    public void NarrowScreenHidesHighEndObjects()
    {
        ToChooseCharacter();
        Assert.True(Shown("Sparks") && Shown("Fog"));
        Launch(NewDir());
        // An 800×480 screen at 240 dpi hides both high-end objects after launch.
        Run("screen-size 800 480 240", "seconds 15");
        Assert.Equal("ChooseCharacter", SceneName);
        Assert.False(Shown("Sparks") || Shown("Fog"));
    }

    [Fact]
    public void ClipIsKeptForTheScenesThatListItAndDroppedAtOtherLevelChanges()
    {
        ToChooseCharacter();
        // runnerDetailGet is kept for this scene; endgameWin loads only when played and is dropped
        // after the reload.
        Assert.NotNull(SoundManager.GetClip("runnerDetailGet"));
        Assert.Null(SoundManager.GetClip("endgameWin"));
        SoundManager.PlaySound("endgameWin");
        Assert.NotNull(SoundManager.GetClip("endgameWin"));
        Run("tap ReloadButton", "seconds 2");
        Assert.NotNull(SoundManager.GetClip("runnerDetailGet"));
        Assert.Null(SoundManager.GetClip("endgameWin"));
    }

    [Fact]
    public void DeviceLanguageOnFirstLaunch_UkrainianAndBelarusianFallBackToRuWithoutStoring()
    {
        string dir = NewDir();
        // German is stored on first launch, so the second launch in English still uses de.
        LaunchOn(SystemLanguage.German, dir);
        LaunchOn(SystemLanguage.English, dir);
        Assert.Equal("de", LocalizationController.CurrentLanguageCode);

        dir = NewDir();
        // Ukrainian and Belarusian fall back to ru without storing it, so a later English launch
        // gets en and asking for uk keeps en.
        LaunchOn(SystemLanguage.Ukrainian, dir);
        Assert.Equal("ru", LocalizationController.CurrentLanguageCode);
        LaunchOn(SystemLanguage.Belarusian, dir);
        Assert.Equal("ru", LocalizationController.CurrentLanguageCode);
        LaunchOn(SystemLanguage.English, dir);
        Assert.Equal("en", LocalizationController.CurrentLanguageCode);
        LocalizationController.Instance.ChangeLanguage("uk");
        Assert.Equal("en", LocalizationController.CurrentLanguageCode);
    }

    [Fact]
    public void FpsColourIsRedBelow20WhiteBelow40GreenFrom40()
    {
        ToChooseCharacter();
        try
        {
            // Samples on both sides of 20 and 40: 19 is red, 21 and 39 are white, 41 is green,
            // each after 1.2 seconds.
            foreach ((float fps, string colour) in new[] { (19f, "red"), (21f, "white"), (39f, "white"), (41f, "green") })
            {
                Engine.FrameTime = 1f / fps;
                Run("seconds 1.2");
                Assert.Equal($"<color={colour}>FPS: {fps}</color>", Text("FPS"));
            }
        }
        finally
        {
            Engine.FrameTime = 1f / 60f;
        }
    }

    [Fact]
    public void DeviceIsATabletAbove6Point5InchesWithTheNearestAspectRatio()
    {
        // Private static field that caches the aspect ratio; it is reset for each simulated
        // device.
        FieldInfo cached = typeof(DeviceInfo).GetField("_deviceAspectRatio", BindingFlags.NonPublic | BindingFlags.Static);
        // The diagonals come to about 5.5, 6.4 and 9.7 inches (for example, 2560 px / 264 dpi),
        // and 2340 / 1080 ≈ 2.17 is nearest to 2:1.
        foreach ((int w, int h, int dpi, global::DeviceType type, DeviceAspectRatio ratio) in new[]
        {
            (1920, 1080, 400, global::DeviceType.phone, DeviceAspectRatio.ratio_16x9),
            (2340, 1080, 400, global::DeviceType.phone, DeviceAspectRatio.ratio_2x1),
            (2048, 1536, 264, global::DeviceType.tablet, DeviceAspectRatio.ratio_4x3)
        })
        {
            Launch(NewDir());
            Run($"screen-size {w} {h} {dpi}");
            cached.SetValue(null, DeviceAspectRatio.none); // a new device: the ratio is cached for a session
            Assert.Equal(type, DeviceInfo.DeviceType);
            Assert.Equal(ratio, DeviceInfo.DeviceAspectRatio);
        }
    }
}
