/*
 * Popup configuration read from JSON. Json.NET fills the private fields through JsonProperty, and
 * the public read-only getters expose them. The camera fit defaults to FitHeight when the config
 * leaves it out.
 */
using Newtonsoft.Json;
using UnityEngine;

public sealed class PopupData
{
    [JsonProperty] private PopupId _popupId;
    [JsonProperty] private PopupType _popupType;
    [JsonProperty] private tk2dCameraResolutionOverride.AutoScaleMode _cameraFit = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
    /// <summary>
    /// When true, AbstractPopupScreen.Show leaves the camera fit unchanged on a 1125 by 2436
    /// screen.
    /// </summary>
    [JsonProperty] private bool _ignoreForIphoneX; 
    [JsonProperty] private string _resourcesPath;

    [JsonIgnore]
    public PopupId PopupId
    {
        get { return _popupId; }
    }
    
    [JsonIgnore]
    public PopupType PopupType
    {
        get { return _popupType; }
    }

    [JsonIgnore]
    public tk2dCameraResolutionOverride.AutoScaleMode CameraFit
    {
        get { return _cameraFit; }
    }
    
    public bool IgnoreForIphoneX
    {
        get { return _ignoreForIphoneX; }
    }
    
    [JsonIgnore]
    public string ResourcesPath
    {
        get { return _resourcesPath; }
    }
}
