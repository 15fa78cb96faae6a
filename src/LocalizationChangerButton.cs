/*
 * Language picker button. Pressing it asks LocalizationController to switch to localizationCode.
 * The state sprite is tinted green while that code is the current language and grey otherwise. It
 * listens to OnLocalizationChange only while enabled.
 */
using UnityEngine;

public class LocalizationChangerButton : AbstractButton
{
    [SerializeField] private string localizationCode;
    [SerializeField] private tk2dSprite _stateSprite;

    private readonly Color32 ActiveColor = new Color32(143, 202, 0, 255);
    private readonly Color32 UnactiveColor = new Color32(195, 201, 188, 255);

    protected override void OnEnable()
    {
        base.OnEnable();
        LocalizationController.OnLocalizationChange += OnLoaclizationChange;
        // The tint is applied right away because the language may have changed while this button
        // was disabled.
        OnLoaclizationChange(LocalizationController.CurrentLanguageCode);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        LocalizationController.OnLocalizationChange -= OnLoaclizationChange;
    }

    private void OnLoaclizationChange(string languageCode)
    {
        _stateSprite.color = languageCode == localizationCode ? ActiveColor : UnactiveColor;
    }

    protected override void ButtonAction()
    {
        LocalizationController.Instance.ChangeLanguage(localizationCode);
    }
}
