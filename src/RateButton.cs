/*
 * Button that logs the press and calls RateController to open the store page.
 */
using UnityEngine;

public class RateButton : AbstractButton
{
	protected override void ButtonAction()
	{
		Debug.Log("rate button pressed");
		
		RateController.Instance.RateNow();
	}
}
