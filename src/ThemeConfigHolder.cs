using UnityEngine;

/// <summary>
/// Runner look per level: the level's theme is applied here when the level starts, and the chunks
/// of the scene read it to change their look.
/// </summary>
public class ThemeConfigHolder : ScriptableObject
{
    public string CurrentTheme { get; private set; }

    public void Apply(string theme)
    {
        CurrentTheme = theme;
    }
}
