/*
 * Stores a whole-number coin amount as a string in prefs, passed through the injected encryption
 * service on every read and write. Init must be called before Value, because Value uses the prefs
 * wrapper that Init creates.
 */
using Newtonsoft.Json;
using Zenject;

public class WalletCoin
{
	[JsonProperty("Value")]
	private string _value;

	[Inject]
	private IEncryptionService _encryptionService = null;

	private SerializedPrefsString _coinPrefs;

	[JsonIgnore]
	public int Value
	{
		// int.Parse throws if the decrypted text is not a whole number.
		get { return int.Parse(_encryptionService.Decrypt(_coinPrefs.Value)); }
		set { _coinPrefs.Value = _encryptionService.Encrypt(value.ToString()); }
	}

	public void Init(string prefsName, int defaultValue)
	{
		_coinPrefs = new SerializedPrefsString(prefsName, _encryptionService.Encrypt(defaultValue.ToString()));
	}
}
