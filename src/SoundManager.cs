/*
 * Loads and plays configured sounds, caching clips per level and playing each request on a pooled
 * object. Start must run first: it subscribes to level-load events, builds the pool and loads the
 * config. A load start releases non-persistent sounds and drops clips not tied to the new level; a
 * load end loads every item for the current level. Stop, volume and group changes are only
 * broadcast as static events.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Zenject;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    public const string MusicTag = "music";
    private const string SoundItemObjectPrefabPath = "Sounds/SoundItemPoolObject";
    private const string SoundsStatePrefsName = "IS_SOUNDS_ENABLED";
    private const string MusicStatePrefsName = "IS_MUSIC_ENABLED";

    [Inject]
    private readonly LevelChanger _levelCanger;

    /// <summary>
    /// Full sound config from SoundConfigLoader; PlaySound only plays keys found here.
    /// </summary>
    private static List<SoundItem> _soundsDictionary = new List<SoundItem>();
    /// <summary>
    /// Items loaded for the current level; pruned at each load start and used to decide which clips
    /// stay cached.
    /// </summary>
    private static List<SoundItem> _soundsDictionaryScene = new List<SoundItem>();
    /// <summary>
    /// Clip cache by SoundId; a value can be null.
    /// </summary>
    private static Dictionary<string, AudioClip> _clipsData = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Built in Start; play, query and release calls read it, so they need Start to have run.
    /// </summary>
    private static GenericPool<SoundItemPoolObject> SoundItemPool;

    private SerializedPrefsBool _soundsEnabledPrefs;
    private SerializedPrefsBool _musicEnabledPrefs;

    private SerializedPrefsBool SoundsEnabledPrefs
    {
        get
        {
            if (_soundsEnabledPrefs == null)
                _soundsEnabledPrefs = new SerializedPrefsBool(SoundsStatePrefsName, true);

            return _soundsEnabledPrefs;
        }
    }

    public static event System.Action OnStopAllSounds;
    public static event System.Action<SoundKeyType, string, float> OnStopSound;
    public static event System.Action<SoundGroup, bool> OnChangeSoundGroupState;
    public static event System.Action<SoundKeyType, string, float, float> OnChangeSoundVolume;

    /// <summary>
    /// Static but read through Instance, so it needs the singleton; the private setter stores the
    /// value, then raises OnChangeSoundGroupState, and only SwitchSoundGroupState sets it.
    /// </summary>
    public static bool SoundsEnabled
    {
        get
        {
            return Instance.SoundsEnabledPrefs.Value;
        }

        private set
        {
            Instance.SoundsEnabledPrefs.Value = value;

            if (OnChangeSoundGroupState != null)
                OnChangeSoundGroupState(SoundGroup.sound, value);
        }
    }

    private SerializedPrefsBool MusicEnabledPrefs
    {
        get
        {
            if (_musicEnabledPrefs == null)
                _musicEnabledPrefs = new SerializedPrefsBool(MusicStatePrefsName, true);

            return _musicEnabledPrefs;
        }
    }

    public static bool MusicEnabled
    {
        get
        {
            return Instance.MusicEnabledPrefs.Value;
        }

        private set
        {
            Instance.MusicEnabledPrefs.Value = value;

            if (OnChangeSoundGroupState != null)
                OnChangeSoundGroupState(SoundGroup.music, value);
        }
    }

    private void Start()
    {
        _levelCanger.OnStartLoad += StartLoadHandler;
        _levelCanger.OnEndLoad += EndLoadHandler;

        // The pool is built through the DI container, which receives the Resources prefab, 5 and
        // this transform as extra arguments.
        SoundItemPool = _diContainer.Instantiate<GenericPool<SoundItemPoolObject>>(new object[]
                        {
                            Resources.Load(SoundItemObjectPrefabPath) as GameObject,
                            5,
                            transform
                        });

        _soundsDictionary = SoundConfigLoader.LoadSoundConfig();

        // Prunes for the level already current; EndLoadHandler is not called here, so its clips
        // load on demand in PlaySound.
        StartLoadHandler(_levelCanger.CurrentLevel);
    }

    private void StartLoadHandler(LevelId levelId)
    {
        // Releases active sounds except those played with dontDestroyOnLoad, such as PlayMusic's;
        // the selection is materialized before any release.
        SoundItemPool.GetAllActiveObjects().Where(a => !a.DontDestroyOnLoad).ToList().ForEach(a => a.ReleaseObject());

        // Keeps only items whose Scenes list the level being loaded.
        _soundsDictionaryScene.RemoveAll(a => !a.Scenes.Contains(levelId));
        // Clips whose key matches no remaining scene item are collected first, because removing
        // from a Dictionary while enumerating it throws; a clip for an item listing only level A
        // is dropped when B loads.
        List<KeyValuePair<string, AudioClip>> clipsData = _clipsData.Where(a => _soundsDictionaryScene.FirstOrDefault(b => b.SoundId == a.Key) == null).ToList();

        clipsData.ForEach(a =>
                          {
                              _clipsData.Remove(a.Key);
                          });
    }

	private void EndLoadHandler(LevelId levelId)
	{
		// Uses the level changer's CurrentLevel, not the argument; items already listed or cached
		// are skipped by LoadSound.
		var soundsData = _soundsDictionary.Where(a => a.Scenes.Contains(_levelCanger.CurrentLevel)).ToList();

        soundsData.ForEach(a =>
                           {
                               LoadSound(a);
                           });
	}

    private static void LoadSound(SoundItem soundItem)
    {
        // Each item is listed once, and each SoundId loads from Resources only once. A missing or
        // non-audio resource is stored as null.
        if (!_soundsDictionaryScene.Contains(soundItem))
            _soundsDictionaryScene.Add(soundItem);

        if (!_clipsData.ContainsKey(soundItem.SoundId))
        {
            _clipsData.Add(soundItem.SoundId, Resources.Load(soundItem.ClipResourcesPath) as AudioClip);
        }
    }

    /// <summary>
    /// Returns null both for a key never loaded and for one whose resource did not load as an
    /// AudioClip.
    /// </summary>
    public static AudioClip GetClip(string key)
    {
        AudioClip clip;

        if (_clipsData.TryGetValue(key, out clip))
        {
            return clip;
        }

        return null;
    }

    private static SoundItemPoolObject GetActiveSound(string key)
    {
        List<SoundItemPoolObject> soundItems = SoundItemPool.GetAllActiveObjects();

        if (soundItems.IsNullOrEmpty() == false)
        {
            SoundItemPoolObject soundItem = soundItems.FirstOrDefault(a => a.SoundKey == key);

            if (soundItem != null)
            {
                return soundItem;
            }
        }

        return null;
    }

    private static string GetLocalizedSoundKey(string key)
    {
        // Appends the lowercase language code: key "intro" with code "EN" becomes "intro_en".
        return string.Format("{0}_{1}", key, LanguageManager.Instance.CurrentlyLoadedCulture.languageCode.ToLower());
    }
    private static void PlaySound(string key, SoundGroup soundGroup, string tagToStop, bool isLoop, bool dontDestroyOnLoad, System.Action callback)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }

        // A key missing from the config is ignored silently, without taking a pool object.
        SoundItem soundItem = _soundsDictionary.FirstOrDefault(a => a.SoundId == key);

        if (soundItem != null)
        {
            // Loading first ensures the clip is cached before Play is called.
            if (!_soundsDictionaryScene.Contains(soundItem))
            {
                LoadSound(soundItem);
            }

            SoundItemPoolObject soundItemPoolObject = SoundItemPool.GetObjectFromPool();
            soundItemPoolObject.Play(soundItem, soundGroup, tagToStop, isLoop, dontDestroyOnLoad, callback);
        }
            }

    /// <summary>
    /// Public entry: defaults to a one-shot, non-persistent sound in the sound group; the parameter
    /// order differs from the private overload.
    /// </summary>
    public static void PlaySound(string key, string tagToStop = "", System.Action callback = null, bool isLoop = false, bool dontDestroyOnLoad = false, SoundGroup soundGroup = SoundGroup.sound)
    {
        PlaySound(key, soundGroup, tagToStop, isLoop, dontDestroyOnLoad, callback);
    }

    public static void PlaySoundLocalized(string key, string tagToStop = "", System.Action callback = null)
    {
        // Plays the key with the current language suffix, as a one-shot sound.
        PlaySound(GetLocalizedSoundKey(key), SoundGroup.sound, tagToStop, false, false, callback);
    }

    public static void PlayMusic(string key)
    {
        // Music loops, passes MusicTag as the tag to stop, and survives level loads because
        // StartLoadHandler keeps dontDestroyOnLoad sounds.
        PlaySound(key, SoundGroup.music, MusicTag, true, true, null);
    }

    /// <summary>
    /// Only raises the event; with no subscribers nothing stops.
    /// </summary>
    public static void StopAll()
    {
        if (OnStopAllSounds != null)
            OnStopAllSounds();
    }

    public static void StopSound(SoundKeyType keyType, string value, float time = 0)
    {
        if (OnStopSound != null)
            OnStopSound(keyType, value, time);
    }

    /// <summary>
    /// Flips and persists the group flag, raising OnChangeSoundGroupState, and returns the new
    /// value; any other group is untouched and reports true.
    /// </summary>
    public static bool SwitchSoundGroupState(SoundGroup group)
    {
        switch (group)
        {
            case SoundGroup.sound:
                SoundsEnabled = !SoundsEnabled;
                return SoundsEnabled;

            case SoundGroup.music:
                MusicEnabled = !MusicEnabled;
                return MusicEnabled;

            default:
                return true;
        }
        }

    public static void ChangeSoundVolume(SoundKeyType keyType, string key, float volume, float time)
    {
        if (OnChangeSoundVolume != null)
            OnChangeSoundVolume(keyType, key, volume, time);
    }

    public static bool IsPlayed(string key)
    {
        SoundItemPoolObject soundItemObject = GetActiveSound(key);

        if (soundItemObject != null)
            return true;

        return false;
        }

    public static bool IsPlayedLocalizedSound(string key)
    {
        return IsPlayed(GetLocalizedSoundKey(key));
    }

    public static bool IsPlayedTag(string tag)
    {
        List<SoundItemPoolObject> soundItems = SoundItemPool.GetAllActiveObjects();

        if (soundItems.IsNullOrEmpty() == false)
        {
            SoundItemPoolObject soundItem = soundItems.FirstOrDefault(a => a.SoundTag == tag);

            if (soundItem != null)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Length from the first active object with this key, or 0 when none is active.
    /// </summary>
    public static float GetClipLength(string key)
    {
        SoundItemPoolObject soundItemObject = GetActiveSound(key);

        if (soundItemObject != null)
            return soundItemObject.ClipLength;

        return 0;
    }

    /// <summary>
    /// Groups other than sound and music always report enabled.
    /// </summary>
    public static bool GetSoundGroupState(SoundGroup group)
    {
        switch (group)
        {
            case SoundGroup.sound:
                return SoundsEnabled;

            case SoundGroup.music:
                return MusicEnabled;

            default:
                return true;
        }
    }

    /// <summary>
    /// Objects the pool does not report as its own are ignored.
    /// </summary>
    public static void ReleaseSound(SoundItemPoolObject soundItemObject)
    {
        if (SoundItemPool.IsObjectExistInPool(soundItemObject))
            SoundItemPool.ReleaseObject(soundItemObject);
    }
}
