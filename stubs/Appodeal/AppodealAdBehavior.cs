// Stand-in for the Appodeal ad network: every ad is available and "shows" at once, raising shown, finished (with the reward) and closed.
using System;
using UnityEngine;

namespace Advertisment.Additional
{
    public class AppodealAdBehavior : IAdBehavior
    {
        /// <summary>
        /// Fixed here; Appodeal pays the reward set for the placement.
        /// </summary>
        private const int RewardAmount = 1;

        public event Action<AdType> OnLoaded;
        public event Action<AdType> OnFailedLoad;
        public event Action<AdType> OnClosed;
        public event Action<AdType> OnFinished;
        public event Action<AdType> OnShowed;
        public event Action<AdType> OnClicked;
        public event OnRewardRecievedDelegate OnRewardRecieved;

        public AppodealAdBehavior(bool testingAds, bool consent)
        {
            Debug.Log(string.Format("Appodeal: initialized (testing {0}, consent {1})", testingAds, consent));
        }

        /// <summary>
        /// Always true here, with nothing loaded, while Appodeal reports an ad ready only once it
        /// has loaded.
        /// </summary>
        public bool IsAvailable(AdType adType)
        {
            return true;
        }

        public bool Show(AdType adType)
        {
            return Show(adType, string.Empty);
        }

        public bool Show(AdType adType, string tag)
        {
            Debug.Log(string.Format("Appodeal: showing {0} ad {1}", adType, tag));

            if (OnShowed != null)
                OnShowed(adType);
            if (OnFinished != null)
                OnFinished(adType);
            if ((adType == AdType.Rewarded || adType == AdType.Nonskipable) && OnRewardRecieved != null)
                OnRewardRecieved(RewardAmount, tag);
            if (OnClosed != null)
                OnClosed(adType);

            return true;
        }

        public void Hide(AdType adType)
        {
            Debug.Log(string.Format("Appodeal: hiding {0} ad", adType));
        }
    }
}
