using UnityEngine;

/// <summary>
/// A bool kept in PlayerPrefs under the key (as 1 or 0); reads give the default while nothing is
/// stored, and a set is saved at once.
/// </summary>
public class SerializedPrefsBool
{
    private readonly string _key;
    private readonly bool _defaultValue;

    public SerializedPrefsBool(string key, bool defaultValue)
    {
        _key = key;
        _defaultValue = defaultValue;
    }

    public bool Value
    {
        get { return PlayerPrefs.GetInt(_key, _defaultValue ? 1 : 0) != 0; }
        set
        {
            PlayerPrefs.SetInt(_key, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
