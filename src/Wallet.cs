/*
 * Holds the player's bolt balance. The balance lives in a WalletCoin that is created through the
 * DI container on first access and saved under an encoded key, starting at 350. OnBoltsChanged
 * fires only when a new value differs from the stored one.
 */
using System;
using Zenject;

public class Wallet
{
	[Inject]
	private DiContainer _container = null;

	private const int _boltsDefaultCount = 350;

	public event Action OnBoltsChanged;

	private WalletCoin _bolts;
	public int Bolts
	{
		get
		{
			if (_bolts == null)
			{
				_bolts = _container.Instantiate<WalletCoin>();
				_bolts.Init("Bolts".EncryptToBase64(), _boltsDefaultCount);
			}
			
			return _bolts.Value;
		}
		private set
		{
			if (_bolts == null)
			{
				_bolts = _container.Instantiate<WalletCoin>();
				_bolts.Init("Bolts".EncryptToBase64(), _boltsDefaultCount);
			}

			if (value != _bolts.Value)
			{
				_bolts.Value = value;
				if (OnBoltsChanged != null)
				{
					OnBoltsChanged();
				}
			}
		}
	}

	public void AddBolts(int count)
	{
		Bolts += count;
	}

	public bool BuyForBolts(int cost)
	{
		// When the cost is more than the balance, this returns false and leaves the balance as it
		// was; a cost equal to the balance brings it to zero.
		if(Bolts >= cost)
		{
			Bolts -= cost;
			return true;
		}

		return false;
	}
}
