/*
 * Describes one sound loaded from JSON: its id, base volume, clip resource path and the levels it
 * belongs to.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Serialized through its private fields marked JsonProperty, while the public getters are marked
/// JsonIgnore, so the JSON keys match the field names.
/// </summary>
public class SoundItem
{
    [JsonProperty]
    private string _soundId = string.Empty;

    [JsonProperty]
    private float _volume = 1f;

    [JsonProperty]
    private string _clipResourcesPath;

    [JsonProperty]
    private List<LevelId> _scenes = new List<LevelId>();

    public SoundItem()
    {
        _soundId = string.Empty;
        _clipResourcesPath = string.Empty;
        _volume = 1f;
        _scenes = new List<LevelId>();
    }

    public SoundItem(string soundId)
    {
        _soundId = soundId;
        _clipResourcesPath = string.Empty;
        _volume = 1f;
        _scenes = new List<LevelId>();
    }

    [JsonIgnore]
    public string SoundId
    {
        get { return _soundId; }
    }

    [JsonIgnore]
    public float Volume
    {
        get { return _volume; }
    }

    [JsonIgnore]
    public string ClipResourcesPath
    {
        get { return _clipResourcesPath; }
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by callers alter this item.
    /// </summary>
    [JsonIgnore]
    public List<LevelId> Scenes
    {
        get { return _scenes; }
    }
}
