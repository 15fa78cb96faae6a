/*
 * Button that adds 10000 bolts to the injected wallet when pressed.
 */
using UnityEngine;
using Zenject;

public class CheatAddBolts : AbstractButton
{
	[Inject]
	private Wallet _wallet;

	protected override void ButtonAction()
	{
		_wallet.AddBolts(10000);
	}
}
