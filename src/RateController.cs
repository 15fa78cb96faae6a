/*
 * Singleton that, when RateNow is called, saves voting as no longer available in prefs and opens
 * the app's store page by URL.
 */
using UnityEngine;

public class RateController : SingletonMonoBehaviour<RateController>
{
	public SerializedPrefsBool IsVotingAvailibale;

	protected override void OnAwake()
	{
		// Defaults to true when nothing is stored under the encoded key.
		IsVotingAvailibale = new SerializedPrefsBool("RateController.IsVotingAvailibale_01".EncryptToBase64(), true);
	}

	public void RateNow()
	{
		Transition();
	}

	private void Transition()
	{
		// The flag is cleared before the URL opens, so voting counts as done even if the store
		// page fails to appear.
		Instance.IsVotingAvailibale.Value = false;

		Application.OpenURL("market://details?id=" + "com.example.runnergame");
	}
}
