/*
 * Describes whether one playable character is unlocked. Free characters are always unlocked. A
 * priced character unlocks once its bought flag is set, and that flag is kept in prefs.
 */
using UnityEngine;

public class CharacterConfig
{
	private RunnerCharacterID _characterID;
	private int _price;
	private bool _free;
	private bool _forBolts;

	private SerializedPrefsBool _isBought;

	public CharacterConfig(RunnerCharacterID character)
	{
		_characterID = character;
		_free = true;
		_forBolts = false;

		// The prefs key is the ID text followed by ".IsBought", encoded to Base64, so each
		// character keeps its own flag.
		_isBought = new SerializedPrefsBool(string.Format("{0}.IsBought", CharacterID).EncryptToBase64(), false);
	}

	public CharacterConfig(RunnerCharacterID character, int price)
	{
		_characterID = character;
		_free = false;
		_forBolts = true;
		_price = price;

		_isBought = new SerializedPrefsBool(string.Format("{0}.IsBought", CharacterID).EncryptToBase64(), false);
	}

	public RunnerCharacterID CharacterID
	{
		get { return _characterID; }
	}

	public int Price
	{
		get { return _price; }
	}

	public bool IsBought
	{
		set { _isBought.Value = value; }
	}

	public bool Unlocked
	{
		get { return _free || _isBought.Value; }
	}

	public bool LockedForBolts
	{
		// True only for a bolts-priced character that has not been bought; a free character never
		// returns true.
		get { return !Unlocked && _forBolts; }
	}
}
