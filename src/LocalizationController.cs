/*
 * Singleton around SmartLocalization's LanguageManager. It picks the language on enable and keeps
 * the chosen code in a prefs-backed string. It rebroadcasts language changes as static events
 * together with a matching TextMeshPro font. The language is chosen from the stored code first,
 * then the device culture if supported, then Russian for Ukrainian or Belarusian systems. On each
 * LanguageManager change, the font is loaded before OnFontChange and then OnLocalizationChange are
 * raised, so font listeners update before text listeners.
 */
using System.Collections.Generic;
using SmartLocalization;
using TMPro;
using UnityEngine;

public class LocalizationController : SingletonMonoBehaviour<LocalizationController>
{
    public static event System.Action<string> OnLocalizationChange;
    public static event System.Action<TMP_FontAsset> OnFontChange;

    public static string CurrentLanguageCode
    {
        get { return LanguageManager.Instance.CurrentlyLoadedCulture.languageCode; }
    }
    
    [SerializeField] private bool _useForceLang;
    [SerializeField] private string _localeID;
    private TMP_FontAsset _font;
    /// <summary>
    /// Reads through Instance, so it depends on the singleton existing.
    /// </summary>
    public static TMP_FontAsset Font {
        get { return Instance._font; }
    }
    
    /// <summary>
    /// ChangeLanguage only accepts these codes.
    /// </summary>
    private List<string> _supportedLanguages = new List<string>
    {
        "ru", "en", "es", "de", "pt", "tr", "ar", "id", "it", "fr", "vi"
    };
    
    /// <summary>
    /// Font per language code; any code not listed falls back to the default entry.
    /// </summary>
    private readonly Dictionary<string, string> _fontsDictionary = new Dictionary<string, string>
    {
        {"default", "GeorgianBrush SDF"},
        {"ar", "ArialAR SDF"},
        {"vi", "ArialViet SDF"}
    };

    private SerializedPrefsString StoredLanguage;

    void OnEnable()
    {
        LanguageManager.Instance.OnChangeLanguage += OnSmartLocalizationChangeLanguage;
        StoredLanguage = new SerializedPrefsString("LocaliztionCode", string.Empty);
        LanguageManager.SetDontDestroyOnLoad();
        LoadLocalization();
        // When _font is still null after LoadLocalization, the handler runs directly so the font
        // and both events are produced at least once.
        if (_font == null)
        {
            OnSmartLocalizationChangeLanguage(null);
        }
    }

    void OnDisable()
    {
        if(LanguageManager.Instance != null)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnSmartLocalizationChangeLanguage;
        }
    }

    public string GetTextValue(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    public void ChangeLanguage(string code)
    {
        // An unsupported code is ignored silently and nothing is stored.
        if (_supportedLanguages.Contains(code))
        {
            StoredLanguage.Value = code;
            LoadLocalization();
        }
    }

    private void LoadLocalization()
    {
        string localizationCode = StoredLanguage.Value;

        // An empty stored code means no language has been saved yet.
        if (string.IsNullOrEmpty(localizationCode))
        {
            var supportedLang = LanguageManager.Instance.GetDeviceCultureIfSupported();
            if (supportedLang != null)
            {
                LanguageManager.Instance.ChangeLanguage(supportedLang);
                // Stores the loaded culture's code so the next start takes the stored-code branch.
                StoredLanguage.Value = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
            }
            else
            {
                if (Application.systemLanguage.ToString() == "Ukrainian" ||
                    Application.systemLanguage.ToString() == "Belarusian")
                {
                    // This fallback is not stored, so it is worked out again on every start; other
                    // unsupported systems keep whatever LanguageManager loaded.
                    LanguageManager.Instance.ChangeLanguage("ru");
                }
                "Supported Lang is null".LogEditor(Color.red);
            }
        }
        else
        {
            $"Load stored language code: {localizationCode}".LogEditor(Color.green);
            LanguageManager.Instance.ChangeLanguage(localizationCode);
        }
    }

    private void OnSmartLocalizationChangeLanguage(LanguageManager manager)
    {
        _font = LoadFont(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        if (OnFontChange != null)
        {
            OnFontChange.Invoke(_font);
        }

        if (OnLocalizationChange != null)
        {
            OnLocalizationChange.Invoke(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }
    }

    private TMP_FontAsset LoadFont(string languageCode)
    {
        string fontName = string.Empty;
        // For example, "ar" gives "ArialAR SDF", while "en" is not listed and gives "GeorgianBrush
        // SDF".
        if (!_fontsDictionary.TryGetValue(languageCode, out fontName))
        {
            _fontsDictionary.TryGetValue("default", out fontName);
        }

        // Loaded from a Fonts folder under Resources; Resources.Load returns null if no asset has
        // that name.
        return Resources.Load<TMP_FontAsset>($"Fonts/{fontName}");
    }
}
