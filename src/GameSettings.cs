/*
 * Static, game-wide settings. It keeps in prefs the selected character, the current level and the
 * levels at which two popups were last shown. It also holds, in memory, a session character
 * override, the equipped customization items and the fixed character configs. Each prefs wrapper
 * is created on first access, by either getter or setter, under a Base64-encoded key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameSettings
{
	public static readonly int LevelsCountToOneItem = 5;
	/// <summary>
	/// Stored as the selection when prefs hold no saved character.
	/// </summary>
	private static RunnerCharacterID _defaultRunnerCharacter = RunnerCharacterID.NoLick;

	private static SerializedPrefsInt _currentRunnerCharacterPrefs;
	/// <summary>
	/// None means no override is set; CurrentActiveCharacter then falls back to the saved
	/// selection.
	/// </summary>
	private static RunnerCharacterID _currentActiveCharacter = RunnerCharacterID.None;
	/// <summary>
	/// Kept only in this static list for the session; nothing shown here writes it to prefs.
	/// </summary>
	private static List<CharacterCustomizationEquippedItem> _equippedItems = new List<CharacterCustomizationEquippedItem>(); 

	/// <summary>
	/// Three characters: NoLick is free, while Simka and Verta cost 990 bolts each.
	/// </summary>
	private static List<CharacterConfig> _charactersCongig = new List<CharacterConfig>
	{
		new CharacterConfig(RunnerCharacterID.NoLick),
		new CharacterConfig(RunnerCharacterID.Simka, 990),
		new CharacterConfig(RunnerCharacterID.Verta, 990),
	};

	public static RunnerCharacterID CurrentRunnerCharacter
	{
		get
		{
			if(_currentRunnerCharacterPrefs == null)
			{
				// Both getter and setter create the wrapper if needed, so whichever runs first
				// sets it up.
				_currentRunnerCharacterPrefs = new SerializedPrefsInt("Common.SelectedCharacter".EncryptToBase64(), (int)_defaultRunnerCharacter);
			}

			return (RunnerCharacterID)_currentRunnerCharacterPrefs.Value;
		}
		set
		{
			if (_currentRunnerCharacterPrefs == null)
			{
				_currentRunnerCharacterPrefs = new SerializedPrefsInt("Common.SelectedCharacter".EncryptToBase64(), (int)_defaultRunnerCharacter);
			}

			_currentRunnerCharacterPrefs.Value = (int)value;
		}
	}

	public static RunnerCharacterID CurrentActiveCharacter
	{
		get
		{
			// Until some value other than None is assigned, this returns the saved selection;
			// assigning None brings that fallback back.
			if(_currentActiveCharacter == RunnerCharacterID.None)
			{
				return CurrentRunnerCharacter;
			}

			return _currentActiveCharacter;
		}
		set
		{
			_currentActiveCharacter = value;
		}
	}

	public static CharacterCustomizationEquippedItem GetEquippedItem(RunnerCharacterID character, CharacterCustomizationCategoryType category)
	{
		// Find returns null when no entry matches the pair. A NoneItem entry is then created and
		// stored, so later calls for the same pair return that same object.
		CharacterCustomizationEquippedItem item = _equippedItems.Find(obj => obj.Character == character && obj.Category == category);

		if (item == null)
		{
			item = new CharacterCustomizationEquippedItem(character, category, CharacterCustomizationEquippedItem.NoneItem);
			_equippedItems.Add(item);
		}

		return item;
	}
	
	public static List<CharacterConfig> CharactersConfigs
	{
		get
		{
			// Returns a new list each time, so callers can change the list without touching the
			// static one; the CharacterConfig objects inside are still shared.
			return _charactersCongig.Select((obj) => obj).ToList();
		}
	}

	/// <summary>
	/// Raised after every assignment to CurrentLevel, even when the value does not change.
	/// </summary>
	public static Action OnLevelNumberChanged;

	private static SerializedPrefsInt _currentLevel;
	public static int CurrentLevel
	{
		get
		{
			if (_currentLevel == null)
			{
				// With nothing stored, the level starts at _startLevelNumber, which is 1.
				_currentLevel = new SerializedPrefsInt("Common.CurrentLevel".EncryptToBase64(), _startLevelNumber);
			}

			return _currentLevel.Value;
		}
		set
		{
			if (_currentLevel == null)
			{
				_currentLevel = new SerializedPrefsInt("Common.CurrentLevel".EncryptToBase64(), _startLevelNumber);
			}

			_currentLevel.Value = value;

			if(OnLevelNumberChanged != null)
			{
				OnLevelNumberChanged();
			}
		}
	}

	/// <summary>
	/// Public and mutable. It is the default for the level counters and the value ResetLevel
	/// restores.
	/// </summary>
	public static int _startLevelNumber = 1;

	private static SerializedPrefsInt _lastShowVotePopupLevel;
	public static int LastShowVotePopupLevel
	{
		get
		{
			if (_lastShowVotePopupLevel == null)
			{
				// Defaults to the start level, so a fresh install reads 1 here.
				_lastShowVotePopupLevel = new SerializedPrefsInt("Common.LastShowVotePopupLevel".EncryptToBase64(), _startLevelNumber);
			}

			return _lastShowVotePopupLevel.Value;
		}
		set
		{
			if (_lastShowVotePopupLevel == null)
			{
				_lastShowVotePopupLevel = new SerializedPrefsInt("Common.LastShowVotePopupLevel".EncryptToBase64(), _startLevelNumber);
			}

			_lastShowVotePopupLevel.Value = value;
		}
	}

	private static SerializedPrefsInt _lastShowPushRequestPopupLevel;
	public static int LastShowPushRequestPopupLevel
	{
		get
		{
			if (_lastShowPushRequestPopupLevel == null)
			{
				_lastShowPushRequestPopupLevel = new SerializedPrefsInt("Common.LastShowPushRequestPopupLevel".EncryptToBase64(), _startLevelNumber);
			}

			return _lastShowPushRequestPopupLevel.Value;
		}
		set
		{
			if (_lastShowPushRequestPopupLevel == null)
			{
				_lastShowPushRequestPopupLevel = new SerializedPrefsInt("Common.LastShowPushRequestPopupLevel".EncryptToBase64(), _startLevelNumber);
			}

			_lastShowPushRequestPopupLevel.Value = value;
		}
	}

	public static void ResetLevel()
	{
		// This goes through the CurrentLevel setter, so the value is saved and
		// OnLevelNumberChanged fires.
		CurrentLevel = _startLevelNumber;
	}
}
