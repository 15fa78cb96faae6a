using Newtonsoft.Json;
using UnityEngine;

public static class FileManager
{
    /// <summary>
    /// Reads the JSON of the Resources text asset with that name into T.
    /// </summary>
    public static T LoadConfigFromResources<T>(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(name);
        return JsonConvert.DeserializeObject<T>(asset.text);
    }
}
