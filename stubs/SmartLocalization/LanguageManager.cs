// Stand-in for SmartLocalization: texts by key from Resources Localization/<code>.json; a language is supported when its file exists.
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class SmartCultureInfo
    {
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }

    public class LanguageManager
    {
        private const string DefaultLanguage = "en";

        // SystemLanguage names and their ISO 639-1 codes, in pairs.
        private static readonly string[] LanguageCodes =
        {
            "Afrikaans", "af", "Arabic", "ar", "Basque", "eu", "Belarusian", "be", "Bulgarian", "bg", "Catalan", "ca",
            "Chinese", "zh", "Czech", "cs", "Danish", "da", "Dutch", "nl", "English", "en", "Estonian", "et",
            "Faroese", "fo", "Finnish", "fi", "French", "fr", "German", "de", "Greek", "el", "Hebrew", "he",
            "Hungarian", "hu", "Icelandic", "is", "Indonesian", "id", "Italian", "it", "Japanese", "ja",
            "Korean", "ko", "Latvian", "lv", "Lithuanian", "lt", "Norwegian", "no", "Polish", "pl",
            "Portuguese", "pt", "Romanian", "ro", "Russian", "ru", "Slovak", "sk", "Slovenian", "sl",
            "Spanish", "es", "Swedish", "sv", "Thai", "th", "Turkish", "tr", "Ukrainian", "uk", "Vietnamese", "vi"
        };

        private static LanguageManager _instance;

        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        static LanguageManager()
        {
            StandIn.Engine.Resetting += () => _instance = null;
        }

        private LanguageManager()
        {
            CurrentlyLoadedCulture = new SmartCultureInfo(DefaultLanguage);
            _texts = Load(DefaultLanguage) ?? _texts;
        }

        public static LanguageManager Instance
        {
            get { return _instance ?? (_instance = new LanguageManager()); }
        }

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        /// <summary>The manager is a plain object here, so it outlives scene loads anyway.</summary>
        public static void SetDontDestroyOnLoad()
        {
        }

        public string GetTextValue(string key)
        {
            string value;
            return key != null && _texts.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>The culture of Application.systemLanguage, or null when it has no file.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string name = Application.systemLanguage.ToString();
            for (int i = 0; i < LanguageCodes.Length; i += 2)
            {
                if (LanguageCodes[i] == name)
                {
                    string code = LanguageCodes[i + 1];
                    return Resources.Load<TextAsset>("Localization/" + code) != null ? new SmartCultureInfo(code) : null;
                }
            }
            return null;
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            ChangeLanguage(cultureInfo.languageCode);
        }

        public void ChangeLanguage(string languageCode)
        {
            Dictionary<string, string> texts = Load(languageCode);
            if (texts == null)
            {
                Debug.LogError("LanguageManager: language not supported: " + languageCode);
                return;
            }
            _texts = texts;
            CurrentlyLoadedCulture = new SmartCultureInfo(languageCode);
            OnChangeLanguage?.Invoke(this);
        }

        private static Dictionary<string, string> Load(string languageCode)
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + languageCode);
            return asset == null ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}
