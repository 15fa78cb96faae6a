using System;
using System.Collections.Generic;
using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// Writes the localized text of _key and the language's font into every label, now and on each
/// language change.
/// </summary>
public class LocalizationLabel : MonoBehaviour
{
    [SerializeField] protected string _key;
    [SerializeField] protected List<TextMeshPro> _labels = new List<TextMeshPro>();

    private void OnEnable()
    {
        LocalizationController.OnFontChange += SetFont;
        LocalizationController.OnLocalizationChange += SetLabel;
        SetFont(LocalizationController.Font);
        SetLabel(LocalizationController.CurrentLanguageCode);
    }

    private void OnDisable()
    {
        LocalizationController.OnFontChange -= SetFont;
        LocalizationController.OnLocalizationChange -= SetLabel;
    }

    private void SetFont(TMP_FontAsset font)
    {
        _labels.ForEach(a => a.font = font);
    }

    protected virtual void SetLabel(string languageCode)
    {
        string text = LanguageManager.Instance.GetTextValue(_key);
        _labels.ForEach(a => a.text = text);
    }

    /// <summary>
    /// The characters in reverse order, for right-to-left text.
    /// </summary>
    protected string ReverseText(string text)
    {
        char[] chars = text.ToCharArray();
        Array.Reverse(chars);
        return new string(chars);
    }
}
