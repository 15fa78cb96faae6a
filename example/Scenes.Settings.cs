// ChooseCharacter's settings and readouts: sound and music switches, language buttons, bolts counter, FPS, music (also the levels'), high-end effects.
using TMPro;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Flat pairs: each even slot holds a language code and the next slot holds the name shown on
    /// its button. The loop steps by two, so the length must stay even; 22 entries make 11 buttons.
    /// </summary>
    private static readonly string[] Languages =
    {
        "en", "English", "ru", "Русский", "es", "Español", "de", "Deutsch", "pt", "Português", "tr", "Türkçe",
        "ar", "العربية", "id", "Bahasa Indonesia", "it", "Italiano", "fr", "Français", "vi", "Tiếng Việt"
    };

    [Extra("ChooseCharacter")]
    private static void Settings()
    {
        Transform settings = Make("Settings").transform;
        Add<LocalizationLabel>(settings.gameObject, "_labels", new[] { Add<TextMeshPro>(settings.gameObject) }, "_key", "Settings.Title");
        GameObject title = Make("Title", settings);
        Add<LocalizationSprite>(title, "_key", "title", "_sprites", new[] { Add<tk2dSprite>(title) });
        Switch("SoundButton", "SoundOff", SoundGroup.sound, settings);
        Switch("MusicButton", "MusicOff", SoundGroup.music, settings);
        for (int i = 0; i < Languages.Length; i += 2)
        {
            GameObject button = Make("Language_" + Languages[i], settings);
            TextMeshPro label = Make<TextMeshPro>("Label", button.transform, "_text", Languages[i + 1]);
            // Only the Arabic label gets an ArabicWordFixer, pointed at that same label.
            if (Languages[i] == "ar")
                Add<ArabicWordFixer>(label.gameObject, "_textField", label);
            // The even-slot code goes to the changer; for example, i = 2 sets "ru" on Language_ru,
            // labelled Русский.
            Add<LocalizationChangerButton>(button, "localizationCode", Languages[i], "_stateSprite", Add<tk2dSprite>(button, "_spriteName", "language button"));
        }

        // The counter and FPS sit at the scene root, outside Settings, and each drives a
        // TextMeshPro on its own object.
        GameObject bolts = Make("BoltsCounter");
        Add<WalletBoltVisualizer>(bolts, "_visualizer", Add<TextMeshPro>(bolts));
        GameObject fps = Make("FPS");
        Add<HudFPSVisualizer>(fps, "_fpsVisualizer", Add<TextMeshPro>(fps));
        // Music carries Extra tags only for the level scenes, so ChooseCharacter calls it here
        // directly.
        Music();
        Add<ParticleSystem>(Make<HighEndDeviceElement>("Sparks").gameObject);
        Add<ParticleSystem>(Make<HighEndDeviceElement>("Fog").gameObject);
    }

    /// <summary>
    /// Every scene that gets the BGMusic object gets the same three tracks.
    /// </summary>
    [Extra("EllipsoidRunner"), Extra("Room_Runner"), Extra("RoomDark"), Extra("Room_TopDown")]
    private static void Music() => Make<BGMusicController>("BGMusic", null, "_bgMusic", new[] { "music_1", "music_2", "music_3" });

    /// <summary>A sound group switch with its off-sprite, shown while the group is off.</summary>
    private static void Switch(string name, string offName, SoundGroup group, Transform parent)
    {
        GameObject button = Make(name, parent);
        // Any name but SoundButton gets the music sprite, so MusicButton maps to music.
        Add<tk2dSprite>(button, "_spriteName", name == "SoundButton" ? "sound" : "music");
        GameObject off = Make<tk2dSprite>(offName, button.transform, "_spriteName", "off").gameObject;
        Add<SwitchSoundGroupButton>(button, "_group", group, "_activeSprite", off);
    }
}
