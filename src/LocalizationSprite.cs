/*
 * Swaps sprites by language: each listed tk2d sprite is set to the name key_code, so key "title"
 * with language "en" gives "title_en". This is applied on enable and on every language change
 * while enabled, so every language needs a sprite with that name.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationSprite : MonoBehaviour
{
    [SerializeField] protected string _key;
    [SerializeField] protected List<tk2dSprite> _sprites = new List<tk2dSprite>();

    private void OnEnable()
    {
        LocalizationController.OnLocalizationChange += SetSprite;
        SetSprite(LocalizationController.CurrentLanguageCode);
    }
    
    private void OnDisable()
    {
        LocalizationController.OnLocalizationChange -= SetSprite;
    }

    protected virtual void SetSprite(string languageCode)
    {
        string spriteName = $"{_key}_{languageCode}";
        _sprites.ForEach(a => a.SetSprite(spriteName));
    }
}
