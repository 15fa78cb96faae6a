/*
 * Shows the wallet's bolt count in a TextMeshPro label. It refreshes on wallet change events only
 * while enabled.
 */
using UnityEngine;
using Zenject;
using TMPro;
using DG.Tweening;

public class WalletBoltVisualizer : MonoBehaviour
{
	[Inject]
	private Wallet _wallet = null;
	[SerializeField]
	private TextMeshPro _visualizer = null;

	private int _boltsTMPValue = 0;

	private void OnEnable()
	{
		ShowBolts(_wallet.Bolts);
		_wallet.OnBoltsChanged += OnBoltsValueChanged;
	}

	private void OnDisable()
	{
		_wallet.OnBoltsChanged -= OnBoltsValueChanged;
	}

	private void OnBoltsValueChanged()
	{
		int newValue = _wallet.Bolts;
		// A change of exactly one shows at once. A larger change counts the shown number linearly
		// over one second, so going from 350 to 1350 passes through the values in between.
		if (Mathf.Abs(_boltsTMPValue - _wallet.Bolts) == 1)
		{
			ShowBolts(newValue);
		}
		else
		{
			DOTween.To(() => _boltsTMPValue, ShowBolts, newValue, 1f)
				.SetEase(Ease.Linear);
		}
	}

	private void ShowBolts(int value)
	{
		// The shown number is kept separately from the wallet, so a count-up tween starts from
		// what the label currently shows.
		_boltsTMPValue = value;
		_visualizer.text = _boltsTMPValue.ToString();
	}
}
