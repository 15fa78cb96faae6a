/*
 * Credits the injected wallet with 100 bolts whenever the ad controller reports a reward whose tag
 * matches the free-bolts tag, ignoring case and the reported amount.
 */
using UnityEngine;
using Zenject;


public class AdvertismentRewardListener : IInitializable
{
    [Inject] Wallet _wallet;

    public void Initialize()
    {
        AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
    }

    private void OnRewardRecieved(int anount, string rewardTag)
    {
        if (rewardTag.ToLower() == "Wallet.FreeBolts".ToLower())
        {
            _wallet.AddBolts(100);
        }
    }
}
