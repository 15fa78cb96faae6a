using UnityEngine;

/// <summary>
/// A string kept in PlayerPrefs under the key; reads give the default while nothing is stored, and
/// a set is saved at once.
/// </summary>
public class SerializedPrefsString
{
    private readonly string _key;
    private readonly string _defaultValue;

    public SerializedPrefsString(string key, string defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public string Value
    {
        get { return PlayerPrefs.GetString(_key, _defaultValue); }
        set
        {
            PlayerPrefs.SetString(_key, value);
            PlayerPrefs.Save();
        }
    }
}
