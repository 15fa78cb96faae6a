/*
 * Asset holding the list of every customization item config, loaded from Resources on first
 * request and cached in a static field. If the asset is missing, Load returns null and tries again
 * on the next call.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizationItemConfigHolder : ScriptableObject
{
    private static CharacterCustomizationItemConfigHolder _instance;

    [SerializeField] private List<CharacterCustomizationItemConfig> _configs;

    public static CharacterCustomizationItemConfigHolder Load()
    {
        if (_instance == null)
        {
            _instance = Resources.Load<CharacterCustomizationItemConfigHolder>("CharacterCustomization/CharacterCustomizationItemConfigHolder");
        }
        return _instance;
    }

    public List<CharacterCustomizationItemConfig> Configs { get { return _configs; } }
}
