using System;
using System.Globalization;
using System.IO;
using StandIn;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

/// <summary>Plays the game as the example host joins it; tests use it with `using static Play;`.</summary>
public static class Play
{
    public static string NewDir() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    /// <summary>Starts the game like a device with English as its language, its saved state in dir (a new dir is a first launch).</summary>
    public static void Launch(string dir)
    {
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Program.Start();
    }

    /// <summary>A first launch run past the intro, standing in ChooseCharacter, with the current level saved before it is built.</summary>
    public static void ToChooseCharacter(int level = 1)
    {
        Launch(NewDir());
        GameSettings.CurrentLevel = level;
        Run("seconds 15");
        Assert.Equal("ChooseCharacter", SceneName);
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    public static string SceneName => SceneManager.GetActiveScene().name;

    public static Wallet PlayerWallet => ProjectContext.Instance.Container.Resolve<Wallet>();

    public static bool Shown(string name) => Host.Find(name) != null;

    public static PopupManager Popups => Host.Find("Popups").GetComponent<PopupManager>();

    public static string Text(string name) => Host.Find(name).GetComponent<TextMeshPro>().text;
}
